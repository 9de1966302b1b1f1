// Stand-in for the objects that live on the Java side of JNI (Mono.Android has no such class: they are Java
// objects in ART). A Java-side object has a Java class, the interfaces it implements, and the Java methods it
// runs when called through a handle; the C# peer that wraps it or that it stands for is kept with it, so that
// it is found again from any handle to it (the table of peers).
using System;
using System.Reflection;

namespace Android.Runtime {

	public abstract class JavaSideObject {

		readonly string[] interfaces;

		internal Java.Lang.Object Peer;

		protected JavaSideObject (string className, params string[] interfaces)
		{
			ClassName = className;
			this.interfaces = interfaces;
		}

		// The JNI name of its class, e.g. "com/razorpay/PaymentData".
		public string ClassName { get; }

		internal virtual bool IsInstanceOf (string className)
		{
			return className == ClassName || className == "java/lang/Object" || Array.IndexOf (interfaces, className) >= 0;
		}

		// A new reference to this object, as the VM hands one to native code; DeleteLocalRef ends it.
		public IntPtr NewLocalRef ()
		{
			return JavaVM.NewReference (this);
		}

		// Runs the Java method name + signature on this object with its arguments, one JValue for each parameter.
		public virtual JValue Invoke (string name, string signature, JValue[] args)
		{
			throw new MissingMethodException (ClassName.Replace ('/', '.'), name + signature);
		}
	}

	// A java.lang.String.
	sealed class JavaString : JavaSideObject {

		internal JavaString (string value) : base ("java/lang/String")
		{
			Value = value;
		}

		internal string Value { get; }
	}

	// A java.lang.Class, as FindClass and GetObjectClass return it.
	sealed class JavaClass : JavaSideObject {

		internal JavaClass (string name) : base ("java/lang/Class")
		{
			Name = name;
		}

		internal string Name { get; }
	}

	// An Android Callable Wrapper: the Java object that a C# Java.Lang.Object subclass is seen as from Java. Its
	// Java methods are native methods; a call reaches C# as on Android: through the connector that the [Register]
	// attribute of the C# method names ("GetXHandler:Type, Assembly"), whose delegate is called with
	// (jnienv, this, arguments).
	sealed class CallableWrapper : JavaSideObject {

		internal CallableWrapper (string className) : base (className)
		{
		}

		internal override bool IsInstanceOf (string className)
		{
			if (base.IsInstanceOf (className))
				return true;
			if (Peer == null)
				return false;
			for (Type type = Peer.GetType (); type != null; type = type.BaseType)
				if (type.GetCustomAttribute<RegisterAttribute> (false)?.Name == className)
					return true;
			foreach (Type type in Peer.GetType ().GetInterfaces ())
				if (type.GetCustomAttribute<RegisterAttribute> (false)?.Name == className)
					return true;
			return false;
		}

		public override JValue Invoke (string name, string signature, JValue[] args)
		{
			MethodInfo method = FindRegistered (name, signature);
			if (method == null)
				return base.Invoke (name, signature, args);

			string[] connector = method.GetCustomAttribute<RegisterAttribute> (false).Connector.Split (':', 2);
			Type handlerType = connector.Length == 2 ? Type.GetType (connector [1], true) : method.DeclaringType;
			var getHandler = handlerType.GetMethod (connector [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			var handler = (Delegate) getHandler.Invoke (null, null);

			string types = JavaVM.ParameterTypes (signature);
			var values = new object [2 + types.Length];
			IntPtr self = NewLocalRef ();
			values [0] = JavaVM.Env;
			values [1] = self;
			for (int i = 0; i < types.Length; i++) {
				switch (types [i]) {
				case 'Z': values [2 + i] = args [i].Z; break;
				case 'I': values [2 + i] = args [i].I; break;
				default:  values [2 + i] = args [i].L; break;
				}
			}
			object result = handler.DynamicInvoke (values);
			JNIEnv.DeleteLocalRef (self);

			switch (JavaVM.ReturnType (signature)) {
			case 'V': return default (JValue);
			case 'Z': return new JValue ((bool) result);
			case 'I': return new JValue ((int) result);
			default:  return new JValue ((IntPtr) result);
			}
		}

		// The C# method (or property accessor) of the peer's class or interfaces registered for the Java method.
		MethodInfo FindRegistered (string name, string signature)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type peerType = Peer.GetType ();
			for (Type type = peerType; type != null; type = type.BaseType)
				foreach (MethodInfo method in type.GetMethods (all | BindingFlags.DeclaredOnly))
					if (IsRegisteredAs (method, name, signature))
						return method;
			foreach (Type type in peerType.GetInterfaces ())
				foreach (MethodInfo method in type.GetMethods ())
					if (IsRegisteredAs (method, name, signature))
						return method;
			return null;
		}

		static bool IsRegisteredAs (MethodInfo method, string name, string signature)
		{
			var register = method.GetCustomAttribute<RegisterAttribute> (false);
			return register != null && register.Name == name && register.Signature == signature;
		}
	}
}
