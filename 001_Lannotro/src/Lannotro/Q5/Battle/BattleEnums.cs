/*
 * Declares the battle enums for camps, object kinds, command kinds, attack and location types,
 * modes and value keys, each with explicit integer values.
 */
namespace Lannotro.Q5.Battle
{
    public enum AITargetSelectType
    {
        None = 0,
        Nearest = 1,
    }

    public enum BattleCamp
    {
        None = 0,
        kAttacker = 1,
        kDefender = 2,
        kNeutral = 3,
    }

    /// <summary>
    /// BattleIndicatorType starts at 1 and has no zero member, so its default value is unnamed.
    /// </summary>
    public enum BattleIndicatorType
    {
        kHero = 1,
        kSoldier = 2,
        kSpecial = 3,
        kAtkTarget = 4,
        kShadow = 5,
        kSkillReady = 6,
    }

    public enum BattleObjectType
    {
        kNone = 0,
        kBuilding = 1,
        kDogface = 2,
        kHero = 3,
        kFlyUnit = 4,
        kBoss = 5,
    }

    public enum LogicCommandType
    {
        Idle = 0,
        Guard = 1,
        Move = 2,
        Attack = 3,
        CastSkill = 4,
        Die = 5,
        Relive = 6,
        Buffer = 7,
        ChangeValue = 8,
        LookAtTarget = 9,
        Born = 10,
        AIStateMsg = 11,
    }

    /// <summary>
    /// LandAndAir is 3, which equals Land (1) plus Air (2), though the enum carries no Flags
    /// attribute.
    /// </summary>
    public enum ObjectAtkType
    {
        None = 0,
        Land = 1,
        Air = 2,
        LandAndAir = 3,
    }

    public enum ObjectLocationType
    {
        None = 0,
        Land = 1,
        Air = 2,
    }

    public enum SBattleMode
    {
        None = 0,
        PveBattle = 1,
        PvpBattle = 2,
        ReplayBattle = 3,
    }

    /// <summary>
    /// VoKey numbers stats 1 to 14, with None as 0, the default.
    /// </summary>
    public enum VoKey
    {
        None = 0,
        HP = 1,
        MaxHP = 2,
        IncMP = 3,
        GlobalMP = 4,
        Attack = 5,
        Defense = 6,
        MoveSpeed = 7,
        AtkSpeed = 8,
        MinHitDistance = 9,
        MaxHitDistance = 10,
        CriticalHitRate = 11,
        CriticalHitTimes = 12,
        CureExtra = 13,
        DamageExtra = 14,
    }
}
