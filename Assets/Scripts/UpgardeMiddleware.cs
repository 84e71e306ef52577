/// <summary>
/// Holder class that UpgradeObserver imports with <c>using static</c>; the upgrade code keeps its
/// shared members in UpgradeObserver and UpgradeStorage, so nothing is declared here.
/// </summary>
public static class UpgardeMiddleware
{
}
