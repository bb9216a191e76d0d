using System.Runtime.InteropServices;

namespace JalleZo;

/// <summary>
/// Creatable interface of the older adapter; new CAdapterBase() creates CAdapterBaseClass.
/// </summary>
[ComImport]
[Guid("38AEB740-2427-4B69-ABD2-5F114666AAE8")]
[CoClass(typeof(CAdapterBaseClass))]
public interface CAdapterBase : IZalleRiaAdapter, _IZalleRiaAdapterEvents_Event
{
}
