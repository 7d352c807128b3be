// The DMS type library under its other import name: six files of this assembly import it with
// `using WeldaVo;` and take no type from it. Declared here (empty, so seen only inside this
// assembly) because a public namespace of that name would hide the alias other parts give it.
namespace WeldaVo
{
}
