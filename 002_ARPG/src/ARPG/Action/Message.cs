// Namespace named by ActionPlayer.4.cs's using; nothing is taken from it.
namespace ARPG.Action.Message
{
}
