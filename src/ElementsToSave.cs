/// <summary>
/// Names three kinds of player data that get saved.
/// </summary>
public enum ElementsToSave {
    OPTIONS,
    MUTE,
    LANGUAGE
}
