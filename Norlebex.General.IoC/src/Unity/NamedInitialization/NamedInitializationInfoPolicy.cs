using Unity.Policy;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
	/// <summary>
	/// Represents a <see cref="IBuilderPolicy"/> which can be used to parametrize NamedInitialization interceptor.
	/// See also https://msdn.microsoft.com/en-us/library/dn178463(v=pandp.30).aspx
	/// </summary>
	internal class NamedInitializationInfoPolicy : INamedInitializationInfoPolicy, IBuilderPolicy
	{
		/// <see cref="NamedInitializationInfoPolicy"/>
		public NamedInitializationInfoPolicy(string name)
		{
			// Stored as given, without checking for null.
			Name = name;
		}

		/// <see cref="INamedInitializationInfoPolicy.Name"/>
		public string Name 
		{
			get;
			// Only the constructor sets Name, so each policy keeps one name for its lifetime.
			private set; 
		}
	}
}
