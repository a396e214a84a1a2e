/************************************************************************/
/* 通用枚举                                                             */
/************************************************************************/
public class NgEnum
{
    /// <summary>
    /// Holds the same eight power-of-two texture sizes as text and as numbers; index i matches
    /// across both arrays.
    /// </summary>
    public static string[] m_TextureSizeStrings = { "32", "64", "128", "256", "512", "1024", "2048", "4096" };
    public static int[] m_TextureSizeIntters = { 32, 64, 128, 256, 512, 1024, 2048, 4096 };

    public enum PREFAB_TYPE
    {
        /// <summary>
        /// All is 0, and the rest take 1, 2 and 3 in order.
        /// </summary>
        All = 0,
        ParticleSystem,
        LegacyParticle,
        NcSpriteFactory,
    };
    public enum TRANSFORM
    {
        POSITION = 0,
        ROTATION = 1,
        SCALE = 2,
    };
    //关键帧坐标轴
    public enum AXIS
    {
        /// <summary>
        /// Y and Z follow as 1 and 2.
        /// </summary>
        X = 0,
        Y,
        Z,
    };

}
