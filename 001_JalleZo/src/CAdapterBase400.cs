using System.Runtime.InteropServices;

namespace JalleZo;

/// <summary>
/// Creatable interface of the newer adapter; new CAdapterBase400() creates CAdapterBase400Class.
/// </summary>
[ComImport]
[Guid("5E3DB629-34C4-45A1-95D6-D80AF2B82EE0")]
[CoClass(typeof(CAdapterBase400Class))]
public interface CAdapterBase400 : IZalleRiaAdapter400, _IZalleRiaAdapterEvents_Event
{
}
