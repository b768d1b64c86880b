namespace Norlebex.General.Presentation.Bindings
{
	/// <summary>
	/// Class represents the resource mapped to the key.
	/// </summary>
	public class ResourceMapping
	{
		/// <summary>
		/// The found resource.
		/// </summary>
		public object Resource { get; set; }
	}
}
