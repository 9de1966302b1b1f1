/*
 * Binds the Java interface com/razorpay/PaymentResultListener to C# in both directions.
 * IPaymentResultListenerInvoker wraps a Java object that implements the interface. Each of its
 * methods looks up a method ID once, turns C# strings into Java strings, calls through JNI and
 * frees the local references it made. For calls coming from Java, the connector strings in the
 * interface's [Register] attributes name the static Get...Handler methods, whose cached delegates
 * lead to the n_ methods; these find the C# peer, read the Java string and call the C#
 * implementation. IPaymentResultListenerImplementor turns the two callbacks into EventHandler
 * calls carrying the event-args classes at the end of the file.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']"
	[global::Android.Runtime.Register ("com/razorpay/PaymentResultListener", "", "Com.Razorpay.IPaymentResultListenerInvoker")]
	public partial interface IPaymentResultListener : global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']/method[@name='onPaymentError' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onPaymentError", "(ILjava/lang/String;)V", "GetOnPaymentError_ILjava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, Razorpay")]
		void OnPaymentError (int p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PaymentResultListener']/method[@name='onPaymentSuccess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("onPaymentSuccess", "(Ljava/lang/String;)V", "GetOnPaymentSuccess_Ljava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, Razorpay")]
		void OnPaymentSuccess (string? p0);
	}

	/// <summary>
	/// DoNotGenerateAcw=true means no Java callable wrapper is made for this type, since it only
	/// wraps Java objects that already exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/razorpay/PaymentResultListener", DoNotGenerateAcw=true)]
	internal class IPaymentResultListenerInvoker : global::Java.Lang.Object, IPaymentResultListener {
		/// <summary>
		/// Shared by all invokers; java_class_ref reads the interface's class handle from it, which
		/// Validate needs before any instance exists.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PaymentResultListener", typeof (IPaymentResultListenerInvoker));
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
		/// <summary>
		/// Returns the per-instance class_ref, the runtime class of the wrapped object, not the
		/// interface class held in _members.
		/// </summary>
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
		/// <summary>
		/// A global reference to the wrapped object's class, taken in the constructor and released
		/// in Dispose; the method IDs below are looked up on it.
		/// </summary>
		IntPtr class_ref;
		public static new IPaymentResultListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IPaymentResultListener> (handle, transfer);
		}
		/// <summary>
		/// Runs inside the base-constructor call, so a handle whose object does not implement the
		/// interface throws InvalidCastException before any wrapper exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.PaymentResultListener"));
			return handle;
		}
		/// <summary>
		/// Zeroing class_ref after deleting it keeps a second Dispose from deleting the same
		/// reference again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, so it is promoted to a global one that
		/// outlives the call and the local one is deleted at once.
		/// </summary>
		public IPaymentResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static so the delegate is created on first request and the same one is handed out
		/// afterwards.
		/// </summary>
		static Delegate? cb_onPaymentError_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnPaymentError_ILjava_lang_String_Handler ()
		{
			if (cb_onPaymentError_ILjava_lang_String_ == null)
				cb_onPaymentError_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_OnPaymentError_ILjava_lang_String_);
			return cb_onPaymentError_ILjava_lang_String_;
		}

		/// <summary>
		/// Entry from Java: the environment and the Java object come first, then the arguments in
		/// the order of (ILjava/lang/String;)V, the int as is and the String as a reference.
		/// </summary>
		static void n_OnPaymentError_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			// DoNotTransfer here and on the string because both references belong to the Java
			// caller, so neither is deleted here.
			IPaymentResultListener __this = global::Java.Lang.Object.GetObject<IPaymentResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// A null Java string arrives as null; the ! only quiets the nullable check.
			__this.OnPaymentError (p0, p1!);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until the first OnPaymentError call on this instance, which looks it up and keeps
		/// it.
		/// </summary>
		IntPtr id_onPaymentError_ILjava_lang_String_;
		public unsafe void OnPaymentError (int p0, string? p1)
		{
			if (id_onPaymentError_ILjava_lang_String_ == IntPtr.Zero)
				id_onPaymentError_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onPaymentError", "(ILjava/lang/String;)V");
			// A null p1 becomes a null reference, so Java receives null.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			// Arguments sit in signature order: the int at index 0, the string reference at 1.
			JNIEnv.CallVoidMethod (Handle, id_onPaymentError_ILjava_lang_String_, __args);
			// The string's local reference is only needed for the call and is released right after
			// it.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate? cb_onPaymentSuccess_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnPaymentSuccess_Ljava_lang_String_Handler ()
		{
			if (cb_onPaymentSuccess_Ljava_lang_String_ == null)
				cb_onPaymentSuccess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPaymentSuccess_Ljava_lang_String_);
			return cb_onPaymentSuccess_Ljava_lang_String_;
		}

		/// <summary>
		/// Same shape as n_OnPaymentError_ILjava_lang_String_, with one string reference after the
		/// environment and the object.
		/// </summary>
		static void n_OnPaymentSuccess_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IPaymentResultListener __this = global::Java.Lang.Object.GetObject<IPaymentResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnPaymentSuccess (p0!);
		}
#pragma warning restore 0169

		IntPtr id_onPaymentSuccess_Ljava_lang_String_;
		public unsafe void OnPaymentSuccess (string? p0)
		{
			// Looked up once per instance on class_ref, then reused.
			if (id_onPaymentSuccess_Ljava_lang_String_ == IntPtr.Zero)
				id_onPaymentSuccess_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onPaymentSuccess", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onPaymentSuccess_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

	/// <summary>
	/// Names a Java class that a Java caller can hold as a PaymentResultListener, while its calls
	/// land in this C# object.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/razorpay/PaymentResultListenerImplementor")]
	internal sealed class IPaymentResultListenerImplementor : global::Java.Lang.Object, global::Com.Razorpay.IPaymentResultListener
	{
		/// <summary>
		/// Passed as the sender of every handler call.
		/// </summary>
		object sender;

		public global::System.EventHandler<global::Com.Razorpay.PaymentErrorEventArgs> OnPaymentErrorHandler;

		public global::System.EventHandler<global::Com.Razorpay.PaymentSuccessEventArgs> OnPaymentSuccessHandler;

		/// <summary>
		/// StartCreateInstance makes the Java object for the ()V constructor and the base takes
		/// over its local reference; FinishCreateInstance then runs the constructor once the C#
		/// peer exists.
		/// </summary>
		public IPaymentResultListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/razorpay/PaymentResultListenerImplementor", "()V"),
				global::Android.Runtime.JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public void OnPaymentError (int p0, string p1)
		{
			// Copied to a local so a handler removed between the null check and the call is not
			// called as null; with no handler the callback is dropped.
			var __h = OnPaymentErrorHandler;
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentErrorEventArgs (p0, p1));
		}

		public void OnPaymentSuccess (string p0)
		{
			var __h = OnPaymentSuccessHandler;
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentSuccessEventArgs (p0));
		}

		/// <summary>
		/// True once neither handler is set, for example after the last subscriber has been
		/// removed.
		/// </summary>
		internal static bool __IsEmpty (IPaymentResultListenerImplementor value)
		{
			return
				value.OnPaymentErrorHandler == null &&
				value.OnPaymentSuccessHandler == null;
		}
	}

	/// <summary>
	/// P0 and P1 carry onPaymentError's int and string as they arrived.
	/// </summary>
	public class PaymentErrorEventArgs : global::System.EventArgs {

		int p0;
		string? p1;

		public PaymentErrorEventArgs (int p0, string? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public int P0 {
			get { return p0; }
		}

		public string? P1 {
			get { return p1; }
		}
	}

	/// <summary>
	/// P0 carries the string that onPaymentSuccess received.
	/// </summary>
	public class PaymentSuccessEventArgs : global::System.EventArgs {

		string? p0;

		public PaymentSuccessEventArgs (string? p0)
		{
			this.p0 = p0;
		}

		public string? P0 {
			get { return p0; }
		}
	}
}
