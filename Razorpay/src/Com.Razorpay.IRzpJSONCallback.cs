/*
 * Makes a Java callback interface, which receives a JSONObject, usable from .NET in both
 * directions. When Java calls onResponse on a .NET implementation, the handler named in the
 * Register attribute looks up the managed object and argument and calls OnResponse. The invoker
 * class wraps a Java object that implements the interface, so .NET code can call onResponse on it
 * through JNI. Each invoker keeps a global reference to its object's class, made in the
 * constructor and released in Dispose, and looks up the method ID only on first use.
 */
using Android.Runtime;
using Java.Interop;
using Org.Json;
using System;

namespace Com.Razorpay
{
	/// <summary>
	/// The third argument names the invoker type used when a Java object of this interface has to
	/// be wrapped for .NET.
	/// </summary>
	[global::Android.Runtime.Register ("com/razorpay/RzpJSONCallback", "", "Com.Razorpay.IRzpJSONCallbackInvoker")]
	public interface IRzpJSONCallback : IJavaObject, IDisposable, IJavaPeerable
	{
		[global::Android.Runtime.Register ("onResponse", "(Lorg/json/JSONObject;)V", "GetOnResponse_Lorg_json_JSONObject_Handler:Com.Razorpay.IRzpJSONCallbackInvoker, Razorpay")]
		void OnResponse (global::Org.Json.JSONObject p0);
	}

	[global::Android.Runtime.Register ("com/razorpay/RzpJSONCallback", DoNotGenerateAcw=true)]
	internal class IRzpJSONCallbackInvoker : global::Java.Lang.Object, IRzpJSONCallback {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/RzpJSONCallback", typeof (IRzpJSONCallbackInvoker));
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}
		IntPtr class_ref;
		public static new IRzpJSONCallback? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRzpJSONCallback> (handle, transfer);
		}
		/// <summary>
		/// Runs before the base constructor takes the handle, so an object that does not implement
		/// the Java interface throws InvalidCastException instead of being wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.RzpJSONCallback"));
			return handle;
		}
		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after release keeps a second Dispose from deleting the global
			// reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRzpJSONCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so class_ref stays valid after
			// this JNI call returns, and then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onResponse_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetOnResponse_Lorg_json_JSONObject_Handler ()
		{
			// The delegate is made once and cached in a static field shared by all instances.
			if (cb_onResponse_Lorg_json_JSONObject_ == null)
				cb_onResponse_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnResponse_Lorg_json_JSONObject_);
			return cb_onResponse_Lorg_json_JSONObject_;
		}

		static void n_OnResponse_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because both handles stay owned by the Java caller.
			IRzpJSONCallback __this = global::Java.Lang.Object.GetObject<IRzpJSONCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnResponse (p0!);
		}
#pragma warning restore 0169

		IntPtr id_onResponse_Lorg_json_JSONObject_;
		public unsafe void OnResponse (global::Org.Json.JSONObject? p0)
		{
			// The ID is resolved on the object's own class at the first call and then cached for
			// this instance.
			if (id_onResponse_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_onResponse_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "onResponse", "(Lorg/json/JSONObject;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onResponse_Lorg_json_JSONObject_, __args);
		}

	}
}
