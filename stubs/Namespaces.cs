// Namespaces that the scripts name in using lines and nothing else declares: EasyMobile (a plug-in
// whose members the scripts don't use) and System.Runtime.InteropServices.WindowsRuntime (gone from
// this .NET). Both stay empty.
namespace EasyMobile
{
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
}
