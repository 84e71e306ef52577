// Namespace of the shared tool helpers; UpgradeStore imports it.
namespace Foundation.Tools
{
}
