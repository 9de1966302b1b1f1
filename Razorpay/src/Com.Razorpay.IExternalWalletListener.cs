/*
 * Binds a Java wallet-selection listener interface to C# in both directions. The invoker wraps a
 * Java object that implements the interface, so managed calls reach Java through a cached JNI
 * method ID. Calls arriving from Java enter through a static native callback, which looks up the
 * managed peer and forwards the converted arguments. The implementor is a Java-visible object that
 * turns each callback into an EventHandler invocation carrying ExternalWalletEventArgs and the
 * stored sender.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
namespace Com.Razorpay {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.razorpay']/interface[@name='ExternalWalletListener']"
	[global::Android.Runtime.Register ("com/razorpay/ExternalWalletListener", DoNotGenerateAcw=true)]
	public partial interface IExternalWalletListener : global::Java.Interop.IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='ExternalWalletListener']/method[@name='onExternalWalletSelected' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.razorpay.PaymentData']]"
		[global::Android.Runtime.Register ("onExternalWalletSelected", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V", "GetOnExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_Handler:Com.Razorpay.IExternalWalletListenerInvoker, Razorpay")]
		void OnExternalWalletSelected (string? p0, global::Com.Razorpay.PaymentData? p1);
	}

	/// <summary>
	/// Managed proxy for a Java object that implements the interface but has no managed peer of its
	/// own.
	/// </summary>
	[global::Android.Runtime.Register ("com/razorpay/ExternalWalletListener", DoNotGenerateAcw=true)]
	internal class IExternalWalletListenerInvoker : global::Java.Lang.Object, IExternalWalletListener {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/ExternalWalletListener", typeof (IExternalWalletListenerInvoker));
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
		/// Returns the runtime class of the wrapped instance, not the interface class, so lookups
		/// resolve against the concrete Java type.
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
		/// Global reference owned by this instance; it is released only in Dispose.
		/// </summary>
		IntPtr class_ref;
		public static new IExternalWalletListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IExternalWalletListener> (handle, transfer);
		}
		/// <summary>
		/// Runs inside the base constructor argument, so a handle of the wrong Java type throws
		/// InvalidCastException before any wrapper state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.ExternalWalletListener"));
			return handle;
		}
		protected override void Dispose (bool disposing)
		{
			// Zeroing after release makes a second Dispose call skip the delete instead of freeing
			// the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IExternalWalletListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class is promoted from a local to a global reference so it outlives the current
			// JNI frame, and the local copy is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the marshalling delegate once and caches it in a static; the Register attribute
		/// on the interface method names this handler.
		/// </summary>
		static Delegate GetOnExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_Handler ()
		{
			if (cb_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_ == null)
				cb_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_);
			return cb_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_;
		}

		/// <summary>
		/// Java calls this entry point; every handle is read with DoNotTransfer, so Java keeps
		/// ownership of the references it passed.
		/// </summary>
		static void n_OnExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			IExternalWalletListener __this = global::Java.Lang.Object.GetObject<IExternalWalletListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Razorpay.PaymentData? p1 = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnExternalWalletSelected (p0!, p1!);
		}
#pragma warning restore 0169

		IntPtr id_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_;
		public unsafe void OnExternalWalletSelected (string? p0, global::Com.Razorpay.PaymentData? p1)
		{
			// The method ID is looked up against class_ref on the first call and reused on later
			// calls on the same instance.
			if (id_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_ == IntPtr.Zero)
				id_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_ = JNIEnv.GetMethodID (class_ref, "onExternalWalletSelected", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V");
			// The Java string is a local reference, deleted right after the call, while p1 is
			// passed as its existing handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_onExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

	/// <summary>
	/// Immutable carrier for the two callback values, exposed as P0 and P1.
	/// </summary>
	public class ExternalWalletEventArgs : global::System.EventArgs {

		string? p0;
		global::Com.Razorpay.PaymentData? p1;

		public ExternalWalletEventArgs (string? p0, global::Com.Razorpay.PaymentData? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public string? P0 {
			get { return p0; }
		}

		public global::Com.Razorpay.PaymentData? P1 {
			get { return p1; }
		}
	}

	/// <summary>
	/// Java-instantiable adapter class; creation is split into StartCreateInstance and
	/// FinishCreateInstance so the Java object exists before the sender is stored.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/razorpay/ExternalWalletListenerImplementor")]
	internal sealed class IExternalWalletListenerImplementor : global::Java.Lang.Object, global::Com.Razorpay.IExternalWalletListener {

		object sender;

		public IExternalWalletListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/razorpay/ExternalWalletListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

#pragma warning disable 0169
		public EventHandler<global::Com.Razorpay.ExternalWalletEventArgs>? Handler;

		public void OnExternalWalletSelected (string? p0, global::Com.Razorpay.PaymentData? p1)
		{
			// Copying Handler to a local first means a handler removed between the null check and
			// the call cannot cause a NullReferenceException.
			EventHandler<global::Com.Razorpay.ExternalWalletEventArgs>? h = Handler;
			// With no handler attached, the callback does nothing.
			if (h != null)
				h (sender, new global::Com.Razorpay.ExternalWalletEventArgs (p0, p1));
		}
		/// <summary>
		/// True when no handler is attached.
		/// </summary>
		internal static bool __IsEmpty (global::Com.Razorpay.IExternalWalletListenerImplementor value)
		{
			return value.Handler == null;
		}
#pragma warning restore 0169
	}
}
