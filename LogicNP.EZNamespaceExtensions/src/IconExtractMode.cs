/*
 * Lists icon sources. The last two names alias SystemImageListIndexFromPath, which has the value
 * 4.
 */
namespace LogicNP.EZNamespaceExtensions
{
	public enum IconExtractMode
	{
		None,
		IconFileAndIndex,
		Icons,
		SystemImageListIndexSpecified,
		SystemImageListIndexFromPath,
		FromManagedResource,
		/// <summary>
		/// A switch can't list aliased names as separate cases, because equal values make duplicate
		/// labels.
		/// </summary>
		DirectlyFromIconFile = SystemImageListIndexFromPath,
		Shell32LargeIconIndex = SystemImageListIndexFromPath
	}
}
