/*
 * How a scene is loaded: replacing the open scenes, or added beside them.
 */
namespace WelbeVel.LoadingScreen.Api
{
    public enum LoadMode
    {
        Single,
        Additive
    }
}
