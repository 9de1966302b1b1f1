// Stand-in for Java.Interop's IJavaPeerable, JniPeerMembers, JniType and JniObjectReference: what a bound type
// knows of its Java class (a global reference to it, found by JNI name) and of its C# type.
using System;
using Android.Runtime;

namespace Java.Interop {

	// A C# object that is the peer of a Java object (Java.Lang.Object implements it).
	public interface IJavaPeerable {
	}

	public struct JniObjectReference {

		public JniObjectReference (IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; }
	}

	public sealed class JniType {

		public JniType (string classname)
		{
			IntPtr local = JNIEnv.FindClass (classname);
			PeerReference = new JniObjectReference (JNIEnv.NewGlobalRef (local));
			JNIEnv.DeleteLocalRef (local);
		}

		public JniObjectReference PeerReference { get; }
	}

	public class JniPeerMembers {

		readonly string jniPeerTypeName;
		JniType jniPeerType;

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			this.jniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
		}

		public JniType JniPeerType => jniPeerType ??= new JniType (jniPeerTypeName);

		public Type ManagedPeerType { get; }
	}
}
