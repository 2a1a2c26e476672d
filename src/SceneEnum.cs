/// <summary>
/// Seven numbered scenes plus BackToMenu, valued 0 to 7 in declaration order.
/// </summary>
public enum SceneEnum
{
    Scene1,
    Scene2,
    Scene3,
    Scene4,
    Scene5,
    Scene6,
    Scene7,
    BackToMenu
}
