/// <summary>
/// Tags set on each AnimClipInformation: the clip's AnimType and, for touch clips, TouchType.
/// </summary>
public enum AnimType {
    STAND,
    START_PAGE_ANIM_FWD,
    START_PAGE_ANIM_BACK,
    TOUCH
}

public enum TouchType {
    NONE,
    TAP
}
