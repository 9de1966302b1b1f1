// Stand-in for Mono.Android's Android.Runtime.XAPeerMembers: the JniPeerMembers that Xamarin.Android's
// generated bindings make for each bound Java type.
using System;
using Java.Interop;

namespace Android.Runtime {

	public class XAPeerMembers : JniPeerMembers {

		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType)
		{
		}
	}
}
