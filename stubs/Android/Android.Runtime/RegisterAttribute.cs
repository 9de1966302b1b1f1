// Stand-in for Mono.Android's Android.Runtime.RegisterAttribute: the Java name of a bound type, and of a bound
// method its JNI signature and connector ("GetXHandler:Type, Assembly", the static method that gives the delegate
// through which Java calls it). The stand-in VM reads it to dispatch calls from Java (CallableWrapper).
using System;

namespace Android.Runtime {

	/// <summary>
	/// Unlike Mono.Android, not allowed on constructors or properties.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute {

		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public RegisterAttribute (string name, string signature, string connector)
		{
			Name = name;
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}
}
