/*
 * Steps of the app start funnel, reported with elapsed milliseconds.
 */
namespace Aftermath.Client.Analytics
{
    public enum AppStartStep
    {
        //Order matters
        None,
        Started_01,
        ClientConfigLoaded_03,
        MainWindowLoaded_04,
        ConnectedToMeta_02
    }
}
