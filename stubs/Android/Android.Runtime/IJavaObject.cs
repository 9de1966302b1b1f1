// Stand-in for Mono.Android's Android.Runtime.IJavaObject: a C# object with a handle to a Java object.
using System;

namespace Android.Runtime {

	public interface IJavaObject : IDisposable {
		IntPtr Handle { get; }
	}
}
