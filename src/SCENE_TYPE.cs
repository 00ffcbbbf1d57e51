/// <summary>
/// MAIN_SCENE comes first, so it is the value SceneManager starts with.
/// </summary>
public enum SCENE_TYPE
{
    MAIN_SCENE,
    GAME_SCENE,
    TITLE_SCENE,
    LEVEL_CHANGE
}
