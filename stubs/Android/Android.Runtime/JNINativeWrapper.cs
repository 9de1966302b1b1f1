// Stand-in for Mono.Android's Android.Runtime.JNINativeWrapper. On Android, CreateDelegate wraps a connector's
// n_ method so that a C# exception crosses back into Java as a Java exception; here nothing lies between the
// caller and C#, so the delegate is used as it is.
using System;

namespace Android.Runtime {

	public static class JNINativeWrapper {

		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}
}
