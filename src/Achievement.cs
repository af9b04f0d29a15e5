/// <summary>
/// Steam API names of the achievements: ToString() is sent to Steam.
/// </summary>
public enum Achievement
{
    COMPLETE_TUTORIAL,
    COMPLETE_W1,
    COMPLETE_W2,
    COMPLETE_W3,
    COMPLETE_W4,
    COMPLETE_W5,
    COMPLETE_W6,
    COMPLETE_W7,
    COLLECT_VINYLS_7,
    COLLECT_VINYLS_81,
    COLLECT_VINYLS_ALL,
    FINISH_BELOW_1,
    BEAT_YOUR_RECORD,
    W1L2_UNDER_7,
    W2L3_MP_FURNITURE_NO_LOST,
    W3L6_MP_FURNITURE_NO_LOST,
    FINISH_LAB_SP_1,
    FINISH_LAB_SP_2,
    FINISH_LAB_SP_3,
    FINISH_LAB_SP_4,
    FINISH_LAB_SP_5,
    FINISH_LAB_SP_6,
    COLLECT_ALL_ITEMS
}
