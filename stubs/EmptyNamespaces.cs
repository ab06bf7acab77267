// Stand-ins for namespaces src/ imports without using anything from them (LuaInterface, KGFScut, KGFMobile, DataJson) — empty.
namespace LuaInterface { }
namespace KGFScut { }
namespace KGFMobile { }
namespace DataJson { }
