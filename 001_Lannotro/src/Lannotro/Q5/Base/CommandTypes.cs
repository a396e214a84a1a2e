/*
 * Holds integer command codes as const fields: CallbackCs2LuaType numbers callbacks 1 to 5, and
 * RefreshCommandType numbers property refreshes and create and delete commands.
 */
namespace Lannotro.Q5.Base
{
    public static class CallbackCs2LuaType
    {
        public const int OnHitAction = 1;
        public const int OnEndAction = 2;
        public const int OnFinishAction = 3;
        public const int DeleteObject = 4;
        public const int OnGotoEnd = 5;
    }

    public static class RefreshCommandType
    {
        public const int positionCharacter = 1;
        public const int rotationCharacter = 2;
        public const int curHp = 3;
        public const int hp = 4;
        public const int speed = 5;
        public const int attackSpeed = 6;
        /// <summary>
        /// The create and delete codes start at 100 and 200, which leaves gaps after the property
        /// codes 1 to 6.
        /// </summary>
        public const int createCharacter = 100;
        public const int deleteCharacter = 101;
        public const int createEffect = 200;
        public const int deleteEffect = 201;
    }
}
