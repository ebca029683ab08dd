// The settings and, for each kind, its values; their names are language keys.
public enum SETTING_TYPE
{
    LANGUAGE,
    CAMERA,
    QUALITY,
    BALL_SPEED,
    ASSIST,
    TAPCONTROL,
    VOL_SFX,
    VOL_BGM,
    VOL_AUD,
    VOL_COMM
}

public enum SETTING_LANGUAGE
{
    EN,
    CN
}

public enum SETTING_CAMERA
{
    CAMERA_NORMAL,
    CAMERA_45
}

public enum SETTING_QUALITY
{
    QUALITY_LOW,
    QUALITY_MEDIUM,
    QUALITY_HIGH
}

public enum SETTING_SPEED
{
    SPEED_SLOW,
    SPEED_NORMAL,
    SPEED_FAST
}

public enum SETTING_TOGGLE
{
    OFF,
    ON
}

public enum SETTING_VOLUME
{
    VOLUME_0,
    VOLUME_1,
    VOLUME_2,
    VOLUME_3,
    VOLUME_4,
    VOLUME_5
}
