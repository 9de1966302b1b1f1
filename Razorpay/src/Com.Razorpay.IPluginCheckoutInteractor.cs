/*
 * Lets C# code and Java objects that implement the Java interface
 * com/razorpay/PluginCheckoutInteractor call each other over JNI. On the interface, every member's
 * Register attribute gives three things: the Java method name, its JNI signature, and a connector
 * that names a static handler in IPluginCheckoutInteractorInvoker. When Java calls into a managed
 * implementation, the runtime calls that handler to get a delegate, and the delegate's n_ method
 * finds the managed peer and forwards the call. Calls the other way go through the invoker, which
 * wraps a Java object. Its constructor checks the handle's type and keeps a global reference to
 * the object's class. Each member then looks up and caches a method ID on that class, turns
 * strings into local references, calls Java and deletes those references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {
	/// <summary>
	/// The first string is the JNI name of the Java interface, with slashes instead of dots. The
	/// third string names the invoker type that wraps Java objects of this interface when they have
	/// no managed counterpart.
	/// </summary>
	[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutInteractor", "", "Com.Razorpay.IPluginCheckoutInteractorInvoker")]
	public interface IPluginCheckoutInteractor : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// A read-only property that maps onto the Java getter getSdkPlugins. There is no setter
		/// because the Java interface declares only the getter.
		/// </summary>
		string SdkPlugins {
			// The signature "()Ljava/lang/String;" takes no arguments and returns a
			// java.lang.String. The connector, in the form "Handler:Type, Assembly", points at
			// GetGetSdkPluginsHandler on the invoker.
			[global::Android.Runtime.Register ("getSdkPlugins", "()Ljava/lang/String;", "GetGetSdkPluginsHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
			get;
		}

		/// <summary>
		/// "(Ljava/lang/String;)V" means one String argument and a void return. Most members below
		/// share this shape.
		/// </summary>
		[global::Android.Runtime.Register ("processPayment", "(Ljava/lang/String;)V", "GetProcessPayment_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void ProcessPayment (string p0);

		/// <summary>
		/// Same one-String, void shape as processPayment, but bound to its own Java method name and
		/// its own handler.
		/// </summary>
		[global::Android.Runtime.Register ("verifyGPayResponse", "(Ljava/lang/String;)V", "GetVerifyGPayResponse_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void VerifyGPayResponse (string p0);

		/// <summary>
		/// Two String arguments in this order, void return. The invoker passes p0 first and p1
		/// second, to match.
		/// </summary>
		[global::Android.Runtime.Register ("callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V", "GetCallNativeIntent_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void CallNativeIntent (string p0, string p1);

		/// <summary>
		/// "()V" takes no arguments and returns nothing, so neither direction has any argument to
		/// convert.
		/// </summary>
		[global::Android.Runtime.Register ("checkSmsPermission", "()V", "GetCheckSmsPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void CheckSmsPermission ();

		/// <summary>
		/// Two Strings, void, the same shape as callNativeIntent. The handler still differs because
		/// the connector names a distinct method.
		/// </summary>
		[global::Android.Runtime.Register ("getPdfString", "(Ljava/lang/String;Ljava/lang/String;)V", "GetGetPdfString_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void GetPdfString (string p0, string p1);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("invokePopup", "(Ljava/lang/String;)V", "GetInvokePopup_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void InvokePopup (string p0);

		/// <summary>
		/// The trailing "Z" is the JNI code for a Java boolean return, which maps to C# bool.
		/// </summary>
		[global::Android.Runtime.Register ("isUserRegistered", "(Ljava/lang/String;)Z", "GetIsUserRegistered_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		bool IsUserRegistered (string p0);

		/// <summary>
		/// A boolean query with the same signature as isUserRegistered but a different Java name,
		/// so it gets its own method ID.
		/// </summary>
		[global::Android.Runtime.Register ("isUserRegisteredOnUPI", "(Ljava/lang/String;)Z", "GetIsUserRegisteredOnUPI_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		bool IsUserRegisteredOnUPI (string p0);

		/// <summary>
		/// No arguments, void.
		/// </summary>
		[global::Android.Runtime.Register ("onCheckoutBackPress", "()V", "GetOnCheckoutBackPressHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnCheckoutBackPress ();

		/// <summary>
		/// No arguments, void.
		/// </summary>
		[global::Android.Runtime.Register ("onCheckoutRendered", "()V", "GetOnCheckoutRenderedHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnCheckoutRendered ();

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("onComplete", "(Ljava/lang/String;)V", "GetOnComplete_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnComplete (string p0);

		/// <summary>
		/// The first of two onDismiss overloads. Java tells them apart only by signature, and this
		/// one takes nothing.
		/// </summary>
		[global::Android.Runtime.Register ("onDismiss", "()V", "GetOnDismissHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnDismiss ();

		/// <summary>
		/// The second onDismiss overload, taking one String. Its connector names a handler distinct
		/// from the one for the no-argument overload.
		/// </summary>
		[global::Android.Runtime.Register ("onDismiss", "(Ljava/lang/String;)V", "GetOnDismiss_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnDismiss (string p0);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Ljava/lang/String;)V", "GetOnError_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnError (string p0);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("onFault", "(Ljava/lang/String;)V", "GetOnFault_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnFault (string p0);

		/// <summary>
		/// No arguments, void.
		/// </summary>
		[global::Android.Runtime.Register ("onLoad", "()V", "GetOnLoadHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnLoad ();

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("onSubmit", "(Ljava/lang/String;)V", "GetOnSubmit_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void OnSubmit (string p0);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("relay", "(Ljava/lang/String;)V", "GetRelay_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void Relay (string p0);

		/// <summary>
		/// No arguments, void.
		/// </summary>
		[global::Android.Runtime.Register ("requestExtraAnalyticsData", "()V", "GetRequestExtraAnalyticsDataHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void RequestExtraAnalyticsData ();

		/// <summary>
		/// No arguments, void.
		/// </summary>
		[global::Android.Runtime.Register ("requestOtpPermission", "()V", "GetRequestOtpPermissionHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void RequestOtpPermission ();

		/// <summary>
		/// "I" is a Java int. Here it comes before the String, so the C# parameter order must stay
		/// int, then string.
		/// </summary>
		[global::Android.Runtime.Register ("sendDataToWebView", "(ILjava/lang/String;)V", "GetSendDataToWebView_ILjava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SendDataToWebView (int p0, string p1);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("setAppToken", "(Ljava/lang/String;)V", "GetSetAppToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetAppToken (string p0);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("setDeviceToken", "(Ljava/lang/String;)V", "GetSetDeviceToken_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetDeviceToken (string p0);

		/// <summary>
		/// "(II)V" is two ints and a void return. Since no object references are passed, nothing
		/// needs freeing on either side.
		/// </summary>
		[global::Android.Runtime.Register ("setDimensions", "(II)V", "GetSetDimensions_IIHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetDimensions (int p0, int p1);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("setMerchantOptions", "(Ljava/lang/String;)V", "GetSetMerchantOptions_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetMerchantOptions (string p0);

		/// <summary>
		/// One String, void.
		/// </summary>
		[global::Android.Runtime.Register ("setPaymentID", "(Ljava/lang/String;)V", "GetSetPaymentID_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void SetPaymentID (string p0);

		/// <summary>
		/// Three String arguments, void. This is the member with the most parameters in the
		/// interface.
		/// </summary>
		[global::Android.Runtime.Register ("showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void ShowAlertDialog (string p0, string p1, string p2);

		/// <summary>
		/// A String followed by an int, the reverse of sendDataToWebView's order.
		/// </summary>
		[global::Android.Runtime.Register ("toast", "(Ljava/lang/String;I)V", "GetToast_Ljava_lang_String_IHandler:Com.Razorpay.IPluginCheckoutInteractorInvoker, Razorpay")]
		void Toast (string p0, int p1);
	}

	/// <java-name>
	/// com/razorpay/PluginCheckoutInteractor
	/// </java-name>
	[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutInteractor", DoNotGenerateAcw=true)]
	internal class IPluginCheckoutInteractorInvoker : global::Java.Lang.Object, global::Com.Razorpay.IPluginCheckoutInteractor {

		/// <summary>
		/// Handle of the Java interface class, read from the shared _members description. Validate
		/// tests instances against this. By contrast, class_ref holds the concrete class of one
		/// wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			// JniPeerType is resolved from the JNI name given to _members, so this handle is the
			// same for every instance.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Every instance returns the same static _members, which Java.Interop uses to find this
		/// peer's JNI type and members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns the single static description, not a per-instance copy.
			get { return _members; }
		}

		/// <summary>
		/// The class handle the base Java.Lang.Object uses for this peer. Here it is the wrapped
		/// object's own class rather than the interface.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns zero once Dispose has released the class reference.
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed type recorded in _members, which is
		/// IPluginCheckoutInteractorInvoker.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the Java class of the wrapped object. It is created in the
		/// constructor and deleted in Dispose, and zero means it has been released. Every id_ field
		/// is looked up against this class, so it must be nonzero when a member first resolves its
		/// method ID.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the inherited GetObject so callers get the peer typed as the interface. The
		/// transfer argument says what happens to the caller's reference: TransferLocalRef hands it
		/// over to be deleted, while DoNotTransfer leaves it alone.
		/// </summary>
		public static new IPluginCheckoutInteractor? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			// Delegates to the generic Java.Lang.Object.GetObject. That call either returns an
			// existing managed peer for the handle or builds one, using the invoker named in the
			// interface's Register attribute.
			return global::Java.Lang.Object.GetObject<IPluginCheckoutInteractor> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor, so a handle of the wrong type is rejected
		/// before any peer state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// Example: a handle to a java.lang.String fails this test. The exception message then
			// names java.lang.String as the source type and com.razorpay.PluginCheckoutInteractor
			// as the target.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.PluginCheckoutInteractor"));
			// On success the handle is returned unchanged, so the base constructor receives
			// exactly what the caller passed.
			return handle;
		}

		/// <summary>
		/// The class reference is released before base.Dispose releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check makes a second Dispose skip the delete, and clearing the field
			// afterwards prevents a double free of the same global reference.
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// The base call is made whether disposing is true or false, so the class reference is
			// also dropped on the finalizer path.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate(handle) is evaluated before the base constructor runs, so an
		/// InvalidCastException leaves no partly built peer behind.
		/// </summary>
		public IPluginCheckoutInteractorInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Uses Handle, which the base constructor has already set, to ask JNI for the object's
			// runtime class. The call returns a local reference.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// A local reference is valid only for the current JNI frame. It is promoted to a
			// global reference so the later method-ID lookups in other calls can rely on it.
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is freed at once because the global reference now keeps the
			// class alive.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache of the delegate that Java uses to call getSdkPlugins on a managed
		/// implementation. It is null until the connector first asks for it, then shared by all
		/// instances.
		/// </summary>
		static Delegate? cb_getSdkPlugins;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the connector string on the interface's SdkPlugins getter.
		/// JNINativeWrapper.CreateDelegate wraps n_GetSdkPlugins so that managed exceptions are
		/// handled at the JNI boundary.
		/// </summary>
		static Delegate GetGetSdkPluginsHandler ()
		{
			if (cb_getSdkPlugins == null)
				cb_getSdkPlugins = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSdkPlugins);
			return cb_getSdkPlugins;
		}

		/// <summary>
		/// The delegate takes the JNIEnv pointer and the Java this reference, and returns an object
		/// handle. The cast to Func&lt;IntPtr, IntPtr, IntPtr&gt; on the line above fixes that
		/// shape.
		/// </summary>
		static IntPtr n_GetSdkPlugins (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves Java's reference to this object untouched. The ! operator only
			// silences the nullable warning, so a missing peer would show up as a
			// NullReferenceException on the next line.
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString creates a new local reference, which becomes the value Java receives. That
			// is why it is not deleted here.
			return JNIEnv.NewString (__this.SdkPlugins);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the getSdkPlugins method ID. Zero means it has not been looked up
		/// yet.
		/// </summary>
		IntPtr id_getSdkPlugins;
		public unsafe string? SdkPlugins {
			// Each read crosses into Java. The result is not cached, so repeated reads can return
			// different strings.
			get {
				// The lookup runs once per instance because the ID belongs to class_ref, the
				// concrete class of this object.
				if (id_getSdkPlugins == IntPtr.Zero)
					id_getSdkPlugins = JNIEnv.GetMethodID (class_ref, "getSdkPlugins", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference to the Java string. TransferLocalRef
				// lets GetString convert it and delete that reference in one step, so repeated
				// reads do not pile up local references.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSdkPlugins), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for Java-to-managed processPayment calls. It is created on first request
		/// and kept for the life of the type.
		/// </summary>
		static Delegate? cb_processPayment_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the ProcessPayment connector. The delegate shape is the JNIEnv pointer, this,
		/// and one object handle, with no return value.
		/// </summary>
		static Delegate GetProcessPayment_Ljava_lang_String_Handler ()
		{
			if (cb_processPayment_Ljava_lang_String_ == null)
				cb_processPayment_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ProcessPayment_Ljava_lang_String_);
			return cb_processPayment_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls processPayment on an object whose implementation is managed.
		/// </summary>
		static void n_ProcessPayment_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer is used because the argument reference belongs to the JNI call frame,
			// and the JVM frees it when this native call returns.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The call is forwarded through the interface, so whichever managed class implements
			// it receives the converted string.
			__this.ProcessPayment (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for processPayment on class_ref. It is zero until the first call.
		/// </summary>
		IntPtr id_processPayment_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='processPayment' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void ProcessPayment (string? p0)
		{
			// GetMethodID needs both the name and the full signature. A mismatch with the Java
			// declaration would make the lookup fail.
			if (id_processPayment_Ljava_lang_String_ == IntPtr.Zero)
				id_processPayment_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "processPayment", "(Ljava/lang/String;)V");
			// Converts the managed string into a new Java string held by a local reference.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The argument array lives on the stack and holds one slot per JNI parameter, here
			// one. It vanishes when the method returns, so nothing has to be freed on the heap.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// Invokes the Java method on this object's Handle using the cached ID and the packed
			// arguments.
			JNIEnv.CallVoidMethod (Handle, id_processPayment_Ljava_lang_String_, __args);
			// Java has finished with the argument once the call returns, so the local reference is
			// deleted. Without this, calls on a long-lived thread would keep filling the local
			// reference table.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Cache for the verifyGPayResponse delegate, built on first use of its handler.
		/// </summary>
		static Delegate? cb_verifyGPayResponse_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetVerifyGPayResponse_Ljava_lang_String_Handler ()
		{
			if (cb_verifyGPayResponse_Ljava_lang_String_ == null)
				cb_verifyGPayResponse_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_VerifyGPayResponse_Ljava_lang_String_);
			return cb_verifyGPayResponse_Ljava_lang_String_;
		}

		/// <summary>
		/// Same path as n_ProcessPayment: find the peer, convert the one string, forward the call.
		/// </summary>
		static void n_VerifyGPayResponse_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.VerifyGPayResponse (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for verifyGPayResponse on this instance's class.
		/// </summary>
		IntPtr id_verifyGPayResponse_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='verifyGPayResponse' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void VerifyGPayResponse (string? p0)
		{
			if (id_verifyGPayResponse_Ljava_lang_String_ == IntPtr.Zero)
				id_verifyGPayResponse_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "verifyGPayResponse", "(Ljava/lang/String;)V");
			// As in ProcessPayment, the string becomes a local reference, is passed in a one-slot
			// array, and is deleted after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_verifyGPayResponse_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for the two-string callNativeIntent.
		/// </summary>
		static Delegate? cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetCallNativeIntent_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// The delegate type gains one IntPtr per String parameter: two arguments plus JNIEnv
			// and this makes four.
			if (cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_CallNativeIntent_Ljava_lang_String_Ljava_lang_String_);
			return cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Each Java argument is converted on its own. A null Java reference for either one becomes
		/// a null managed string in that position.
		/// </summary>
		static void n_CallNativeIntent_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.CallNativeIntent (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the two-string callNativeIntent signature.
		/// </summary>
		IntPtr id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='callNativeIntent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		public unsafe void CallNativeIntent (string? p0, string? p1)
		{
			if (id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V");
			// Both Java strings are created before the call, in the same order as the JNI
			// signature.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// Two slots, one per parameter. Index 0 must hold p0 and index 1 must hold p1, to
			// match "(Ljava/lang/String;Ljava/lang/String;)V".
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_, __args);
			// Each of the two local references created above is freed separately after the call.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for checkSmsPermission.
		/// </summary>
		static Delegate? cb_checkSmsPermission;
#pragma warning disable 0169
		static Delegate GetCheckSmsPermissionHandler ()
		{
			if (cb_checkSmsPermission == null)
				cb_checkSmsPermission = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CheckSmsPermission);
			return cb_checkSmsPermission;
		}

		/// <summary>
		/// With no parameters there is nothing to convert. The peer is looked up and the call
		/// forwarded.
		/// </summary>
		static void n_CheckSmsPermission (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CheckSmsPermission ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for checkSmsPermission, resolved on first call.
		/// </summary>
		IntPtr id_checkSmsPermission;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='checkSmsPermission' and count(parameter)=0]"
		public unsafe void CheckSmsPermission ()
		{
			if (id_checkSmsPermission == IntPtr.Zero)
				id_checkSmsPermission = JNIEnv.GetMethodID (class_ref, "checkSmsPermission", "()V");
			// With no arguments there is no array to build and no reference to delete, so this
			// overload of CallVoidMethod takes only the handle and the ID.
			JNIEnv.CallVoidMethod (Handle, id_checkSmsPermission);
		}

		/// <summary>
		/// Delegate cache for getPdfString.
		/// </summary>
		static Delegate? cb_getPdfString_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetPdfString_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getPdfString_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getPdfString_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetPdfString_Ljava_lang_String_Ljava_lang_String_);
			return cb_getPdfString_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts both argument references without taking ownership, then forwards them in order.
		/// </summary>
		static void n_GetPdfString_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.GetPdfString (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the two-string getPdfString.
		/// </summary>
		IntPtr id_getPdfString_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='getPdfString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		public unsafe void GetPdfString (string? p0, string? p1)
		{
			// The signature string must match the interface attribute exactly, or the ID lookup
			// fails.
			if (id_getPdfString_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_getPdfString_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getPdfString", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			// Both strings are passed in signature order, and each is deleted once the call
			// returns.
			JNIEnv.CallVoidMethod (Handle, id_getPdfString_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for invokePopup.
		/// </summary>
		static Delegate? cb_invokePopup_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInvokePopup_Ljava_lang_String_Handler ()
		{
			if (cb_invokePopup_Ljava_lang_String_ == null)
				cb_invokePopup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_InvokePopup_Ljava_lang_String_);
			return cb_invokePopup_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for invokePopup. It takes one string and forwards it unchanged.
		/// </summary>
		static void n_InvokePopup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.InvokePopup (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for invokePopup.
		/// </summary>
		IntPtr id_invokePopup_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='invokePopup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void InvokePopup (string? p0)
		{
			if (id_invokePopup_Ljava_lang_String_ == IntPtr.Zero)
				id_invokePopup_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "invokePopup", "(Ljava/lang/String;)V");
			// The same create, pack, call and delete sequence used by every one-string method in
			// this class.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_invokePopup_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for isUserRegistered. Its delegate returns bool, so the handler produces
		/// a Func, not an Action.
		/// </summary>
		static Delegate? cb_isUserRegistered_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The Func's last type argument, bool, is the value handed back to Java as its boolean
		/// result.
		/// </summary>
		static Delegate GetIsUserRegistered_Ljava_lang_String_Handler ()
		{
			if (cb_isUserRegistered_Ljava_lang_String_ == null)
				cb_isUserRegistered_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsUserRegistered_Ljava_lang_String_);
			return cb_isUserRegistered_Ljava_lang_String_;
		}

		/// <summary>
		/// The managed implementation's result is returned directly to Java as the JNI boolean.
		/// </summary>
		static bool n_IsUserRegistered_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsUserRegistered (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for isUserRegistered, whose signature ends in Z.
		/// </summary>
		IntPtr id_isUserRegistered_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='isUserRegistered' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe bool IsUserRegistered (string? p0)
		{
			if (id_isUserRegistered_Ljava_lang_String_ == IntPtr.Zero)
				id_isUserRegistered_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isUserRegistered", "(Ljava/lang/String;)Z");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// CallBooleanMethod is used, not CallVoidMethod, because the signature returns a
			// boolean. The result is kept in __ret.
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isUserRegistered_Ljava_lang_String_, __args);
			// The local reference is deleted after the result is stored and before it is returned,
			// so the return path does not leak the argument.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for isUserRegisteredOnUPI, which also returns bool.
		/// </summary>
		static Delegate? cb_isUserRegisteredOnUPI_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetIsUserRegisteredOnUPI_Ljava_lang_String_Handler ()
		{
			if (cb_isUserRegisteredOnUPI_Ljava_lang_String_ == null)
				cb_isUserRegisteredOnUPI_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsUserRegisteredOnUPI_Ljava_lang_String_);
			return cb_isUserRegisteredOnUPI_Ljava_lang_String_;
		}

		/// <summary>
		/// Same flow as n_IsUserRegistered_Ljava_lang_String_, but forwarded to
		/// IsUserRegisteredOnUPI.
		/// </summary>
		static bool n_IsUserRegisteredOnUPI_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsUserRegisteredOnUPI (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// A separate ID because this is a different Java method, even though it has the same
		/// signature as isUserRegistered.
		/// </summary>
		IntPtr id_isUserRegisteredOnUPI_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='isUserRegisteredOnUPI' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe bool IsUserRegisteredOnUPI (string? p0)
		{
			if (id_isUserRegisteredOnUPI_Ljava_lang_String_ == IntPtr.Zero)
				id_isUserRegisteredOnUPI_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isUserRegisteredOnUPI", "(Ljava/lang/String;)Z");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			// The boolean comes straight from Java. The argument's local reference is released on
			// the next line, before returning.
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isUserRegisteredOnUPI_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for onCheckoutBackPress.
		/// </summary>
		static Delegate? cb_onCheckoutBackPress;
#pragma warning disable 0169
		static Delegate GetOnCheckoutBackPressHandler ()
		{
			if (cb_onCheckoutBackPress == null)
				cb_onCheckoutBackPress = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCheckoutBackPress);
			return cb_onCheckoutBackPress;
		}

		/// <summary>
		/// No-argument callback from Java, forwarded to the managed implementation.
		/// </summary>
		static void n_OnCheckoutBackPress (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCheckoutBackPress ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onCheckoutBackPress.
		/// </summary>
		IntPtr id_onCheckoutBackPress;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onCheckoutBackPress' and count(parameter)=0]"
		public unsafe void OnCheckoutBackPress ()
		{
			if (id_onCheckoutBackPress == IntPtr.Zero)
				id_onCheckoutBackPress = JNIEnv.GetMethodID (class_ref, "onCheckoutBackPress", "()V");
			// Calls with no argument array, since the signature is "()V".
			JNIEnv.CallVoidMethod (Handle, id_onCheckoutBackPress);
		}

		/// <summary>
		/// Delegate cache for onCheckoutRendered.
		/// </summary>
		static Delegate? cb_onCheckoutRendered;
#pragma warning disable 0169
		static Delegate GetOnCheckoutRenderedHandler ()
		{
			if (cb_onCheckoutRendered == null)
				cb_onCheckoutRendered = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCheckoutRendered);
			return cb_onCheckoutRendered;
		}

		/// <summary>
		/// Forwards the no-argument Java call to the managed peer.
		/// </summary>
		static void n_OnCheckoutRendered (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCheckoutRendered ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onCheckoutRendered.
		/// </summary>
		IntPtr id_onCheckoutRendered;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onCheckoutRendered' and count(parameter)=0]"
		public unsafe void OnCheckoutRendered ()
		{
			if (id_onCheckoutRendered == IntPtr.Zero)
				id_onCheckoutRendered = JNIEnv.GetMethodID (class_ref, "onCheckoutRendered", "()V");
			// No arguments and no references to clean up.
			JNIEnv.CallVoidMethod (Handle, id_onCheckoutRendered);
		}

		/// <summary>
		/// Delegate cache for onComplete.
		/// </summary>
		static Delegate? cb_onComplete_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnComplete_Ljava_lang_String_Handler ()
		{
			if (cb_onComplete_Ljava_lang_String_ == null)
				cb_onComplete_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnComplete_Ljava_lang_String_);
			return cb_onComplete_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the single string without taking ownership, then forwards it.
		/// </summary>
		static void n_OnComplete_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnComplete (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onComplete.
		/// </summary>
		IntPtr id_onComplete_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onComplete' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void OnComplete (string? p0)
		{
			if (id_onComplete_Ljava_lang_String_ == IntPtr.Zero)
				id_onComplete_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onComplete", "(Ljava/lang/String;)V");
			// The Java string built here is deleted after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onComplete_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for the no-argument onDismiss. The string overload keeps its own cache in
		/// cb_onDismiss_Ljava_lang_String_.
		/// </summary>
		static Delegate? cb_onDismiss;
#pragma warning disable 0169
		static Delegate GetOnDismissHandler ()
		{
			if (cb_onDismiss == null)
				cb_onDismiss = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismiss);
			return cb_onDismiss;
		}

		/// <summary>
		/// Handles only the "()V" form of onDismiss. Java calls to the string form reach
		/// n_OnDismiss_Ljava_lang_String_ instead.
		/// </summary>
		static void n_OnDismiss (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDismiss ();
		}
#pragma warning restore 0169

		/// <summary>
		/// ID of the no-argument onDismiss. It is kept apart from id_onDismiss_Ljava_lang_String_
		/// because JNI method IDs are specific to a signature.
		/// </summary>
		IntPtr id_onDismiss;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onDismiss' and count(parameter)=0]"
		public unsafe void OnDismiss ()
		{
			// Looking up "onDismiss" with "()V" returns the no-argument overload. Changing the
			// signature would bind the string overload instead.
			if (id_onDismiss == IntPtr.Zero)
				id_onDismiss = JNIEnv.GetMethodID (class_ref, "onDismiss", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onDismiss);
		}

		/// <summary>
		/// Separate delegate cache for the one-string onDismiss. Its connector names a different
		/// handler from the no-argument form's.
		/// </summary>
		static Delegate? cb_onDismiss_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnDismiss_Ljava_lang_String_Handler ()
		{
			if (cb_onDismiss_Ljava_lang_String_ == null)
				cb_onDismiss_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDismiss_Ljava_lang_String_);
			return cb_onDismiss_Ljava_lang_String_;
		}

		/// <summary>
		/// Handles the "(Ljava/lang/String;)V" form and calls the managed OnDismiss overload that
		/// takes a string.
		/// </summary>
		static void n_OnDismiss_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDismiss (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// ID for the string overload of onDismiss.
		/// </summary>
		IntPtr id_onDismiss_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onDismiss' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void OnDismiss (string? p0)
		{
			// The same name as the no-argument overload. Only the signature string selects this
			// one.
			if (id_onDismiss_Ljava_lang_String_ == IntPtr.Zero)
				id_onDismiss_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onDismiss", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onDismiss_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for onError.
		/// </summary>
		static Delegate? cb_onError_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnError_Ljava_lang_String_Handler ()
		{
			if (cb_onError_Ljava_lang_String_ == null)
				cb_onError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Ljava_lang_String_);
			return cb_onError_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards onError with its converted string argument.
		/// </summary>
		static void n_OnError_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnError (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onError.
		/// </summary>
		IntPtr id_onError_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void OnError (string? p0)
		{
			if (id_onError_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/String;)V");
			// The argument's local reference lives only across the call and is deleted right after
			// it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onError_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for onFault.
		/// </summary>
		static Delegate? cb_onFault_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnFault_Ljava_lang_String_Handler ()
		{
			if (cb_onFault_Ljava_lang_String_ == null)
				cb_onFault_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnFault_Ljava_lang_String_);
			return cb_onFault_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards onFault with its converted string argument.
		/// </summary>
		static void n_OnFault_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFault (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onFault.
		/// </summary>
		IntPtr id_onFault_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onFault' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void OnFault (string? p0)
		{
			if (id_onFault_Ljava_lang_String_ == IntPtr.Zero)
				id_onFault_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onFault", "(Ljava/lang/String;)V");
			// The create, call and delete sequence as in the other one-string methods.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onFault_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for onLoad.
		/// </summary>
		static Delegate? cb_onLoad;
#pragma warning disable 0169
		static Delegate GetOnLoadHandler ()
		{
			if (cb_onLoad == null)
				cb_onLoad = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnLoad);
			return cb_onLoad;
		}

		/// <summary>
		/// No-argument entry from Java for onLoad.
		/// </summary>
		static void n_OnLoad (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnLoad ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onLoad.
		/// </summary>
		IntPtr id_onLoad;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onLoad' and count(parameter)=0]"
		public unsafe void OnLoad ()
		{
			if (id_onLoad == IntPtr.Zero)
				id_onLoad = JNIEnv.GetMethodID (class_ref, "onLoad", "()V");
			// Nothing to marshal, so the call needs only the handle and the ID.
			JNIEnv.CallVoidMethod (Handle, id_onLoad);
		}

		/// <summary>
		/// Delegate cache for onSubmit.
		/// </summary>
		static Delegate? cb_onSubmit_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnSubmit_Ljava_lang_String_Handler ()
		{
			if (cb_onSubmit_Ljava_lang_String_ == null)
				cb_onSubmit_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSubmit_Ljava_lang_String_);
			return cb_onSubmit_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards onSubmit with its converted string argument.
		/// </summary>
		static void n_OnSubmit_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSubmit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for onSubmit.
		/// </summary>
		IntPtr id_onSubmit_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='onSubmit' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void OnSubmit (string? p0)
		{
			if (id_onSubmit_Ljava_lang_String_ == IntPtr.Zero)
				id_onSubmit_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSubmit", "(Ljava/lang/String;)V");
			// A local reference for the argument, released after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onSubmit_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for relay.
		/// </summary>
		static Delegate? cb_relay_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRelay_Ljava_lang_String_Handler ()
		{
			if (cb_relay_Ljava_lang_String_ == null)
				cb_relay_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Relay_Ljava_lang_String_);
			return cb_relay_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards relay with its converted string argument.
		/// </summary>
		static void n_Relay_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Relay (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for relay.
		/// </summary>
		IntPtr id_relay_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='relay' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void Relay (string? p0)
		{
			if (id_relay_Ljava_lang_String_ == IntPtr.Zero)
				id_relay_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "relay", "(Ljava/lang/String;)V");
			// The string is created here and freed after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_relay_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for requestExtraAnalyticsData.
		/// </summary>
		static Delegate? cb_requestExtraAnalyticsData;
#pragma warning disable 0169
		static Delegate GetRequestExtraAnalyticsDataHandler ()
		{
			if (cb_requestExtraAnalyticsData == null)
				cb_requestExtraAnalyticsData = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RequestExtraAnalyticsData);
			return cb_requestExtraAnalyticsData;
		}

		/// <summary>
		/// No-argument entry from Java, forwarded to the managed peer.
		/// </summary>
		static void n_RequestExtraAnalyticsData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestExtraAnalyticsData ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for requestExtraAnalyticsData.
		/// </summary>
		IntPtr id_requestExtraAnalyticsData;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='requestExtraAnalyticsData' and count(parameter)=0]"
		public unsafe void RequestExtraAnalyticsData ()
		{
			if (id_requestExtraAnalyticsData == IntPtr.Zero)
				id_requestExtraAnalyticsData = JNIEnv.GetMethodID (class_ref, "requestExtraAnalyticsData", "()V");
			// No arguments, so no argument array and no cleanup.
			JNIEnv.CallVoidMethod (Handle, id_requestExtraAnalyticsData);
		}

		/// <summary>
		/// Delegate cache for requestOtpPermission.
		/// </summary>
		static Delegate? cb_requestOtpPermission;
#pragma warning disable 0169
		static Delegate GetRequestOtpPermissionHandler ()
		{
			if (cb_requestOtpPermission == null)
				cb_requestOtpPermission = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RequestOtpPermission);
			return cb_requestOtpPermission;
		}

		/// <summary>
		/// No-argument entry from Java, forwarded to the managed peer.
		/// </summary>
		static void n_RequestOtpPermission (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.RequestOtpPermission ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for requestOtpPermission.
		/// </summary>
		IntPtr id_requestOtpPermission;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='requestOtpPermission' and count(parameter)=0]"
		public unsafe void RequestOtpPermission ()
		{
			if (id_requestOtpPermission == IntPtr.Zero)
				id_requestOtpPermission = JNIEnv.GetMethodID (class_ref, "requestOtpPermission", "()V");
			// Calls straight into Java with only the handle and the ID.
			JNIEnv.CallVoidMethod (Handle, id_requestOtpPermission);
		}

		/// <summary>
		/// Delegate cache for sendDataToWebView. Its delegate takes a plain int where the signature
		/// has I.
		/// </summary>
		static Delegate? cb_sendDataToWebView_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSendDataToWebView_ILjava_lang_String_Handler ()
		{
			// The delegate shape is JNIEnv, this, int, then an IntPtr for the String, matching
			// "(ILjava/lang/String;)V".
			if (cb_sendDataToWebView_ILjava_lang_String_ == null)
				cb_sendDataToWebView_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_SendDataToWebView_ILjava_lang_String_);
			return cb_sendDataToWebView_ILjava_lang_String_;
		}

		/// <summary>
		/// The int arrives by value and needs no conversion. Only the string handle is turned into
		/// a managed string.
		/// </summary>
		static void n_SendDataToWebView_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.SendDataToWebView (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for sendDataToWebView.
		/// </summary>
		IntPtr id_sendDataToWebView_ILjava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='sendDataToWebView' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		public unsafe void SendDataToWebView (int p0, string? p1)
		{
			if (id_sendDataToWebView_ILjava_lang_String_ == IntPtr.Zero)
				id_sendDataToWebView_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "sendDataToWebView", "(ILjava/lang/String;)V");
			// Only the String parameter needs a Java object, so only one local reference is made.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			// The int goes into slot 0 as a primitive JValue, ahead of the string in slot 1, as
			// the signature orders them.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod (Handle, id_sendDataToWebView_ILjava_lang_String_, __args);
			// Only the string's reference exists, so only that one is deleted.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for setAppToken.
		/// </summary>
		static Delegate? cb_setAppToken_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAppToken_Ljava_lang_String_Handler ()
		{
			if (cb_setAppToken_Ljava_lang_String_ == null)
				cb_setAppToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAppToken_Ljava_lang_String_);
			return cb_setAppToken_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards setAppToken with its converted string argument.
		/// </summary>
		static void n_SetAppToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetAppToken (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setAppToken.
		/// </summary>
		IntPtr id_setAppToken_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setAppToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void SetAppToken (string? p0)
		{
			if (id_setAppToken_Ljava_lang_String_ == IntPtr.Zero)
				id_setAppToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setAppToken", "(Ljava/lang/String;)V");
			// The argument string is a local reference for the duration of the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setAppToken_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for setDeviceToken.
		/// </summary>
		static Delegate? cb_setDeviceToken_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDeviceToken_Ljava_lang_String_Handler ()
		{
			if (cb_setDeviceToken_Ljava_lang_String_ == null)
				cb_setDeviceToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDeviceToken_Ljava_lang_String_);
			return cb_setDeviceToken_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards setDeviceToken with its converted string argument.
		/// </summary>
		static void n_SetDeviceToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetDeviceToken (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setDeviceToken.
		/// </summary>
		IntPtr id_setDeviceToken_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setDeviceToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void SetDeviceToken (string? p0)
		{
			if (id_setDeviceToken_Ljava_lang_String_ == IntPtr.Zero)
				id_setDeviceToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDeviceToken", "(Ljava/lang/String;)V");
			// Created, passed and deleted as in the other one-string calls.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setDeviceToken_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for setDimensions. Both parameters are ints, so the delegate carries them
		/// by value.
		/// </summary>
		static Delegate? cb_setDimensions_II;
#pragma warning disable 0169
		static Delegate GetSetDimensions_IIHandler ()
		{
			if (cb_setDimensions_II == null)
				cb_setDimensions_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetDimensions_II);
			return cb_setDimensions_II;
		}

		/// <summary>
		/// Both ints are forwarded as they are, in order, with no conversion step.
		/// </summary>
		static void n_SetDimensions_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetDimensions (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setDimensions, signature "(II)V".
		/// </summary>
		IntPtr id_setDimensions_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setDimensions' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		public unsafe void SetDimensions (int p0, int p1)
		{
			if (id_setDimensions_II == IntPtr.Zero)
				id_setDimensions_II = JNIEnv.GetMethodID (class_ref, "setDimensions", "(II)V");
			// Two primitive slots. With no object references, there is nothing to delete after the
			// call.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The method ends right after the call because no local references were created.
			JNIEnv.CallVoidMethod (Handle, id_setDimensions_II, __args);
		}

		/// <summary>
		/// Delegate cache for setMerchantOptions.
		/// </summary>
		static Delegate? cb_setMerchantOptions_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetMerchantOptions_Ljava_lang_String_Handler ()
		{
			if (cb_setMerchantOptions_Ljava_lang_String_ == null)
				cb_setMerchantOptions_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMerchantOptions_Ljava_lang_String_);
			return cb_setMerchantOptions_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards setMerchantOptions with its converted string argument.
		/// </summary>
		static void n_SetMerchantOptions_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMerchantOptions (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setMerchantOptions.
		/// </summary>
		IntPtr id_setMerchantOptions_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setMerchantOptions' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void SetMerchantOptions (string? p0)
		{
			if (id_setMerchantOptions_Ljava_lang_String_ == IntPtr.Zero)
				id_setMerchantOptions_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMerchantOptions", "(Ljava/lang/String;)V");
			// The argument string is freed after the call on the lines below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setMerchantOptions_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for setPaymentID.
		/// </summary>
		static Delegate? cb_setPaymentID_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPaymentID_Ljava_lang_String_Handler ()
		{
			if (cb_setPaymentID_Ljava_lang_String_ == null)
				cb_setPaymentID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPaymentID_Ljava_lang_String_);
			return cb_setPaymentID_Ljava_lang_String_;
		}

		/// <summary>
		/// Forwards setPaymentID with its converted string argument.
		/// </summary>
		static void n_SetPaymentID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetPaymentID (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setPaymentID.
		/// </summary>
		IntPtr id_setPaymentID_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='setPaymentID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		public unsafe void SetPaymentID (string? p0)
		{
			if (id_setPaymentID_Ljava_lang_String_ == IntPtr.Zero)
				id_setPaymentID_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setPaymentID", "(Ljava/lang/String;)V");
			// The local reference is released after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setPaymentID_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for showAlertDialog, the three-string callback.
		/// </summary>
		static Delegate? cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// Five IntPtr type arguments: JNIEnv, this, and one for each of the three strings.
			if (cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the three argument handles one by one, keeping their order, then forwards them.
		/// </summary>
		static void n_ShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			string? p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowAlertDialog (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the three-string showAlertDialog.
		/// </summary>
		IntPtr id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='showAlertDialog' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		public unsafe void ShowAlertDialog (string? p0, string? p1, string? p2)
		{
			if (id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			// All three Java strings are created before the call. Each is a separate local
			// reference that must be freed.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// Three slots, filled in the same order as p0, p1 and p2 in the signature.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			JNIEnv.CallVoidMethod (Handle, id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, __args);
			// All three references are deleted after the call, one per string created above.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}

		/// <summary>
		/// Delegate cache for toast. Its delegate puts the string handle before the int.
		/// </summary>
		static Delegate? cb_toast_Ljava_lang_String_I;
#pragma warning disable 0169
		static Delegate GetToast_Ljava_lang_String_IHandler ()
		{
			if (cb_toast_Ljava_lang_String_I == null)
				cb_toast_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Toast_Ljava_lang_String_I);
			return cb_toast_Ljava_lang_String_I;
		}

		/// <summary>
		/// The string handle comes first, and the int is passed through unchanged, following
		/// "(Ljava/lang/String;I)V".
		/// </summary>
		static void n_Toast_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Toast (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for toast.
		/// </summary>
		IntPtr id_toast_Ljava_lang_String_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']/method[@name='toast' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		public unsafe void Toast (string? p0, int p1)
		{
			if (id_toast_Ljava_lang_String_I == IntPtr.Zero)
				id_toast_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "toast", "(Ljava/lang/String;I)V");
			// Only the String needs a Java object. The int goes straight into its slot.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// Slot 1 holds the int, after the string in slot 0. Swapping them would break the
			// match with the signature.
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_toast_Ljava_lang_String_I, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Peer description for the Java interface, keyed by its JNI name and tied to this invoker
		/// type. As a static readonly field it is set during type initialization, before
		/// java_class_ref or JniPeerMembers can read it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PluginCheckoutInteractor", typeof (IPluginCheckoutInteractorInvoker));
	}

}
