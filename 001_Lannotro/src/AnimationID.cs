/// <summary>
/// 动画标识
/// </summary>
public enum AnimationID
{
    /// <summary>
    /// 原地站立
    /// </summary>
    stand = 0,
    /// <summary>
	/// 跑步
	/// </summary>
	run,
    /// <summary>
	/// 攻击
	/// </summary>
	attack,
    /// <summary>
	/// 死亡
	/// </summary>
	die,
    /// <summary>
	/// 魔法
	/// </summary>
	magic,
    /// <summary>
	/// 法杖攻击
	/// </summary>
	attack1,
    /// <summary>
	/// 双手攻击
	/// </summary>
	attack2,
    /// <summary>
	/// 魔法1
	/// </summary>
	magic1,
    /// <summary>
	/// 魔法2
	/// </summary>
	magic2,
    /// <summary>
    /// 剧情爆破
    /// </summary>
    baopo,
    /// <summary>
    /// 待机
    /// </summary>
    idle,
    /// <summary>
    /// 战斗状态
    /// </summary>
    rbstate1,
    /// <summary>
    /// 受伤s
    /// </summary>
    rbstate2,
    /// <summary>
    /// 死亡s
    /// </summary>
    rbstate3,
    /// <summary>
    /// 展示站立
    /// </summary>
    showstand,
    /// <summary>
    /// 死亡
    /// </summary>
    dying = 15,

    /// <summary>
    /// 近身攻击1
    /// </summary>
    beat1,
    /// <summary>
    /// 近身攻击2
    /// </summary>
    beat2,
    /// <summary>
    /// 近身攻击3
    /// </summary>
    beat3,
    /// <summary>
    /// 跑步2
    /// </summary>
    run1,
    /// <summary>
    /// 采集
    /// </summary>
    touch,
    /// <summary>
    /// 站立2
    /// </summary>
    stand2,

    /// <summary>
    /// 魔法类3
    /// </summary>
    magic3,
    /// <summary>
    /// 魔法类4
    /// </summary>
    magic4,

    /// <summary>
    /// 跳
    /// </summary>
    jump1,
    /// <summary>
    /// 跳下
    /// </summary>
    jump2,

    /// <summary>
    /// 原地站立0
    /// </summary>
    stand0,
    /// <summary>
    /// 展示
    /// </summary>
    show,

    /// <summary>
    /// 魔法类5
    /// </summary>
    magic5,

    /// <summary>
    /// 魔法类6
    /// </summary>
    magic6,

    /// <summary>
    /// 魔法类7
    /// </summary>
    magic7,

    /// <summary>
    /// 魔法类8
    /// </summary>
    magic8,

    /// <summary>
    /// 魔法类9
    /// </summary>
    magic9,

    /// <summary>
    /// 镜头1
    /// </summary>
    camera_1,

    /// <summary>
    /// 镜头2
    /// </summary>
    camera_2,

    /// <summary>
    /// 镜头3
    /// </summary>
    camera_3,

    /// <summary>
    /// 镜头4
    /// </summary>
    camera_4,
    /// <summary>
    /// 说话
    /// </summary>
    talk,
    /// <summary>
    /// 走路
    /// </summary>
    walk,
    /// <summary>
    /// 突击
    /// </summary>
    charge,
    /// <summary>
    /// 攻击3
    /// </summary>
    attack3,
    /// <summary>
    /// 受击
    /// </summary>
    hit,
    /// <summary>
    /// 跳
    /// </summary>
    jump,
    /// <summary>
    /// Died
    /// </summary>
    click_die,
    /// <summary>
    /// Clicked
    /// </summary>
    click_screen,
    /// <summary>
    /// 攻击等待
    /// </summary>
	atkstand,
    /// <summary>
    /// 展示1
    /// </summary>
    show1,
    /// <summary>
    /// 展示2
    /// </summary>
    show2,
    /// <summary>
    /// 展示3
    /// </summary>
    show3,
    /// <summary>
    /// 展示4
    /// </summary>
    show4,
    /// <summary>
    /// 上飞
    /// </summary>
    click_screen1,
    /// <summary>
    /// 下飞
    /// </summary>
    click_screen2,
    /// <summary>
    /// 展示5 双手爆炸
    /// </summary>
    show5,
    /// <summary>
    /// 战场战斗
    /// </summary>
    rbstate4,
    /// <summary>
    /// 警戒
    /// </summary>
    alert,
    /// <summary>
    /// 警戒1
    /// </summary>
    alert1,
    /// <summary>
    /// 警戒2
    /// </summary>
    alert2,
    /// <summary>
    /// 警戒3
    /// </summary>
    alert3,
    /// <summary>
    /// 站立1
    /// </summary>
    stand1,
    /// <summary>
    /// 站立3
    /// </summary>
    stand3,
    /// <summary>
    /// Counting on from dying = 15, this member is 60, fall is 61 and is_null is 62. Every member
    /// except stand and dying takes its number implicitly. The explicit 15 on dying equals the
    /// number it would get anyway. So inserting a member anywhere above dying silently creates a
    /// second member with value 15, and C# allows that without error. Inserting or removing a
    /// member anywhere also shifts every later value. Any stored or serialized number then points
    /// at a different animation. Appending after is_null keeps existing values stable.
    /// </summary>
    machinery,
    /// <summary>
    /// 魔法破裂
    /// </summary>
    fall,

    /// <summary>
    /// 测试用，对应上面的动画，20141126 策划修改
    /// </summary>
    is_null,


}
