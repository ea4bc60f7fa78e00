// Stand-in for Unity's Standard Assets effects namespace: LT_Manager imports it and uses nothing
// of it.
namespace UnityStandardAssets.Effects
{
}
