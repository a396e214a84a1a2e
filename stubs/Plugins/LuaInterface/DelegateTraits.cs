// Stand-in for ToLua's DelegateTraits<T>: builds a C# delegate of type T that calls a Lua function (with a
// self table first when given; a params array goes as its elements) and converts its first result to the
// delegate's return type.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace LuaInterface
{
    public static class DelegateTraits<T>
    {
        public static Delegate Create(LuaFunction func)
        {
            return Create(func, null);
        }

        public static Delegate Create(LuaFunction func, LuaTable self)
        {
            if (func == null) return null;
            MethodInfo invoke = typeof(T).GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            ParameterInfo[] pis = invoke.GetParameters();
            bool spreadLast = pis.Length > 0 && pis[pis.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
            var target = new LuaDelegateTarget(func, self, invoke.ReturnType, spreadLast);
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(Expression.Constant(target), typeof(LuaDelegateTarget).GetMethod("Invoke"), args);
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(typeof(T), body, ps).Compile();
        }
    }

    public sealed class LuaDelegateTarget
    {
        readonly LuaFunction func;
        readonly LuaTable self;
        readonly Type returnType;
        readonly bool spreadLast;

        /// <summary>spreadLast: the delegate's last parameter is a params array, passed to Lua as its elements.</summary>
        public LuaDelegateTarget(LuaFunction func, LuaTable self, Type returnType, bool spreadLast = false)
        {
            this.spreadLast = spreadLast;
            this.func = func;
            this.self = self;
            this.returnType = returnType;
        }

        public object Invoke(object[] args)
        {
            if (spreadLast) args = args.Take(args.Length - 1).Concat(args[args.Length - 1] is Array a ? a.Cast<object>() : new object[0]).ToArray();
            if (self != null) args = new object[] { self }.Concat(args).ToArray();
            object[] results = func.LazyCall(args);
            object r = LuaFunction.ConvertTo(results.Length > 0 ? results[0] : null, returnType);
            if (r == null && returnType.IsValueType && returnType != typeof(void)) r = Activator.CreateInstance(returnType);
            return r;
        }
    }
}
