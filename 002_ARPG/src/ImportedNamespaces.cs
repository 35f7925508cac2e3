// The game's own namespaces that files import with a `using` line but use nothing from.
namespace Ralnezo.CmnAccount { }
namespace Torvorio.Network.Data { }
namespace UI.DungeonTitleUI { }
namespace Galvitia { }
namespace xsSSV { }
namespace Lot { }
namespace RoomLib { }
namespace Entity { }
namespace MTDictionaryObject { }
namespace InGameMessage { }
namespace GameDefine { }
namespace BIJSON { }
namespace Network { }
namespace ServerDataDefine { }
namespace MaterialDataNS { }
namespace PhotonHashtableEx { }
namespace PVPHashtableEx { }
