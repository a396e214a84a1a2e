// Stand-in for LitJson under its other name LITJSON: AssetList.cs and LuaList.cs import it and call nothing from it
// (the LitJson package is the library itself).
namespace LITJSON
{
}
