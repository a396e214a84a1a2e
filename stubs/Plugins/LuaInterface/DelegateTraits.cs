// Stand-in for ToLua's DelegateTraits<T>: builds a C# delegate of type T that calls a Lua function (with a
// self table first when given) and converts its first result to the delegate's return type.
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
            var target = new LuaDelegateTarget(func, self, invoke.ReturnType);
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

        public LuaDelegateTarget(LuaFunction func, LuaTable self, Type returnType)
        {
            this.func = func;
            this.self = self;
            this.returnType = returnType;
        }

        public object Invoke(object[] args)
        {
            if (self != null) args = new object[] { self }.Concat(args).ToArray();
            object[] results = func.LazyCall(args);
            object r = LuaFunction.ConvertTo(results.Length > 0 ? results[0] : null, returnType);
            if (r == null && returnType.IsValueType && returnType != typeof(void)) r = Activator.CreateInstance(returnType);
            return r;
        }
    }
}
