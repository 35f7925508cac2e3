// Namespace named by ActionPlayer.DamageAndHeal.cs's using; nothing is taken from it.
namespace ARPG.Action.Message
{
}
