// Stand-in for Mono.Android's Java.Lang.Object: the C# peer of a Java object. It holds a global reference
// (Handle) to the Java-side object and is entered as that object's peer, so that a handle coming back from Java
// finds it again (GetObject); for an interface with no peer yet, GetObject makes the binding's Invoker.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang {

	[Register ("java/lang/Object", DoNotGenerateAcw=true)]
	public class Object : IJavaObject, IJavaPeerable, IDisposable {

		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		// A C# subclass made with new: its Java object is a callable wrapper named by the subclass's [Register],
		// or after the subclass.
		public Object ()
		{
			var register = GetType ().GetCustomAttribute<RegisterAttribute> (false);
			string jniName = register != null ? register.Name : GetType ().FullName.Replace ('.', '/');
			SetHandle (JNIEnv.StartCreateInstance (jniName, "()V"), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, "()V");
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		void SetHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = JNIEnv.NewGlobalRef (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
			JavaSideObject value = JavaVM.Dereference (Handle);
			if (value.Peer == null)
				value.Peer = this;
		}

		public IntPtr Handle { get; private set; }

		public virtual JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected virtual IntPtr ThresholdClass {
			get { return JniPeerMembers.JniPeerType.PeerReference.Handle; }
		}

		protected virtual Type ThresholdType {
			get { return JniPeerMembers.ManagedPeerType; }
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaPeerable
		{
			return GetObject<T> (handle, transfer);
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaPeerable
		{
			if (handle == IntPtr.Zero)
				return null;
			if (JavaVM.Dereference (handle).Peer is T peer) {
				if (transfer == JniHandleOwnership.TransferLocalRef)
					JNIEnv.DeleteLocalRef (handle);
				return peer;
			}
			Type type = typeof (T);
			if (type.IsInterface) {
				string invoker = type.GetCustomAttribute<RegisterAttribute> (false)?.Connector;
				type = type.Assembly.GetType (string.IsNullOrEmpty (invoker) ? type.FullName + "Invoker" : invoker, true);
			}
			return (T) Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, new object [] { handle, transfer }, null);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (Handle == IntPtr.Zero)
				return;
			JavaSideObject value = JavaVM.Dereference (Handle);
			if (value.Peer == this)
				value.Peer = null;
			JNIEnv.DeleteGlobalRef (Handle);
			Handle = IntPtr.Zero;
		}

		public void Dispose ()
		{
			Dispose (true);
		}
	}
}
