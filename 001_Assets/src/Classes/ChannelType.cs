// The audio channels that AudioManager creates, one AudioSource each.
public enum ChannelType
{
    BACKGROUND,
    MUSICPLAYER,
    EFFECTS1,
    EFFECTS2,
    EFFECTS3,
    ENVIRONMENT_1,
    ENVIRONMENT_2,
    ENVIRONMENT_BG,
    ENVIRONMENT_SUPERSHOT,
    DIALOUGUE,
    UI
}
