/*
 * Exposes the static methods of the Java class PLUSNative to C# as static methods with the same
 * names, each returning the SK_ResultCode object that the Java call produces. Every wrapper
 * follows the same path: turn each C# string into a JNI local string reference, pack all arguments
 * into a stack array of JniArgumentValue in signature order, call the Java method through the
 * shared _members table using a "name.signature" key, and wrap the returned handle as an
 * SK_ResultCode. A finally block keeps the passed wrapper objects alive and deletes the local
 * string references, whether the call returns or throws. The constructors either create a new Java
 * PLUSNative object or wrap an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garravan.Client.Interop.Jni.Plusnative {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']"
	[global::Android.Runtime.RegisterAttribute ("com/garravan/client/interop/jni/plusnative/PLUSNative", DoNotGenerateAcw=true)]
	public partial class PLUSNative : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java class as held by _members; the new modifier hides the inherited
		/// member of the same name, so code that reads class_ref through PLUSNative gets this class
		/// rather than the base class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// The handle is read from _members on each access rather than cached, so it always
				// matches the class reference that the static wrappers below call through.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the same _members table that every static wrapper uses, so instance and static
		/// calls resolve methods against one Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the Java.Lang.Object base the Java class and
		/// managed type that stand for PLUSNative itself; both come from _members, so the pair
		/// stays consistent.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists instead of creating a Java object; transfer
		/// says whether the new wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		protected PLUSNative (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/constructor[@name='PLUSNative' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe PLUSNative () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set at this point, a Java object is already tied to this
			// wrapper, and the code below would create a second one for the same C# object.
			if (Handle != IntPtr.Zero)
				return;

			// The finally block is empty, so an exception from StartCreateInstance or
			// FinishCreateInstance passes straight to the caller.
			try {
				// Passes the runtime type of this, not typeof(PLUSNative), so a C# subclass gets
				// an instance of its own Java type; "()V" is the JNI signature of the no-argument
				// constructor.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// SetHandle has to come before FinishCreateInstance, which runs the Java
				// constructor on the instance this wrapper now holds; TransferLocalRef lets the
				// wrapper take over the local reference returned by StartCreateInstance.
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// The null argument list matches the empty parameter list in "()V".
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_ApiContextDispose' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext']]"
		[global::Android.Runtime.RegisterAttribute ("SK_ApiContextDispose", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_ApiContextDispose (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p1)
		{
			// Forwards to the Java static method SK_ApiContextDispose, whose signature lists an
			// int and an SK_ApiContext and returns an SK_ResultCode; the array therefore has
			// exactly two slots, filled in that order.
			try {
				// stackalloc puts the argument array on the stack, so it costs no heap allocation
				// and is gone when the method returns; it only has to live for the duration of
				// InvokeObjectMethod.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// A null p1 is passed as IntPtr.Zero, which JNI reads as a Java null; otherwise
				// only the raw handle of the wrapper goes across, not the C# object.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The key is the Java method name, a dot, and its full JNI signature; _members
				// uses it to find the method, so a change to the Java method's parameters or
				// return type has to be matched here and in the Register attribute above.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_ApiContextDispose.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// The returned local reference is handed to the wrapper with TransferLocalRef, so
				// the caller gets an SK_ResultCode that owns its reference and this method has
				// nothing left to delete.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the raw handle of p1 was passed, so without KeepAlive the collector could
				// reclaim p1 during the Java call and release the Java object behind that handle;
				// p0 is an int and needs no such step.
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_ApiContextInitialize' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext']]"
		[global::Android.Runtime.RegisterAttribute ("SK_ApiContextInitialize", "(IZIILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_ApiContextInitialize (int p0, bool p1, int p2, int p3, string p4, string p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p6)
		{
			// Both strings become JNI local references before the try, so they are in scope for
			// the deletes in finally; the Java side receives java.lang.String objects, not the C#
			// strings.
			IntPtr native_p4 = JNIEnv.NewString (p4);
			IntPtr native_p5 = JNIEnv.NewString (p5);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (p0);
				// The bool overload of JniArgumentValue fills the slot that the Z in the signature
				// describes.
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				// native_p4 and native_p5 are the local references created above, not the C#
				// strings.
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (native_p5);
				__args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_ApiContextInitialize.(IZIILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// p6 is kept alive for the same reason as in the other wrappers, and both local
				// string references are deleted here so that repeated calls from a thread that
				// does not return to Java do not keep piling up local references.
				global::System.GC.KeepAlive (p6);
				JNIEnv.DeleteLocalRef (native_p4);
				JNIEnv.DeleteLocalRef (native_p5);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_ApiContextSetFieldInt' and count(parameter)=4 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.SK_ApiContext_IntFields'] and parameter[4][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("SK_ApiContextSetFieldInt", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_ApiContextSetFieldInt (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_IntFields p2, int p3)
		{
			// Here the SK_ApiContext comes first and an SK_ApiContext_IntFields object third, with
			// ints in the second and fourth slots, matching
			// (L...SK_ApiContext;IL...SK_ApiContext_IntFields;I).
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// p2 is an object, not a number, so it goes across as a handle, and a null p2
				// arrives in Java as null.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_ApiContextSetFieldInt.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_ApiContext_IntFields;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both object arguments, p0 and p2, stay reachable until the call returns; the two
				// int arguments were copied into the array by value and need nothing.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_ApiContextSetFieldString' and count(parameter)=4 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.SK_ApiContext_StringFields'] and parameter[4][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute ("SK_ApiContextSetFieldString", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_ApiContextSetFieldString (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ApiContext_StringFields p2, string p3)
		{
			// Same shape as SK_ApiContextSetFieldInt, except that the third argument is an
			// SK_ApiContext_StringFields and the fourth is a string, so one local string reference
			// is created here and deleted in finally.
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// The fourth slot carries the local reference for p3, matching the final
				// Ljava/lang/String; in the signature.
				__args [3] = new JniArgumentValue (native_p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_ApiContextSetFieldString.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILcom/garravan/client/interop/jni/plusnative/SK_ApiContext_StringFields;Ljava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// KeepAlive for p0 and p2 and DeleteLocalRef for native_p3 all sit in finally, so
				// they run even when the Java call throws.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_ApiResultCodeToString' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.SK_ResultCode'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_ApiResultCodeToString", "(ILcom/garravan/client/interop/jni/plusnative/SK_ResultCode;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_ApiResultCodeToString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p2)
		{
			// Takes an int and two objects, an SK_ResultCode in p1 and an SK_StringPointer in p2,
			// and returns another SK_ResultCode from the Java call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Only the handle of p2 goes across, so whatever the Java method does to that
				// object is seen afterwards through the same p2 wrapper; this code copies no value
				// back.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_ApiResultCodeToString.(ILcom/garravan/client/interop/jni/plusnative/SK_ResultCode;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// p0 is an int, so only the two object arguments need KeepAlive.
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_CallXmlWebService' and count(parameter)=7 and parameter[1][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_ApiContext'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[5][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_XmlDoc'] and parameter[6][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer'] and parameter[7][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_CallXmlWebService", "(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_CallXmlWebService (global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_ApiContext p0, int p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p3, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_XmlDoc p4, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p5, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p6)
		{
			// The longest argument list in the class: an SK_ApiContext, an int, a string, two
			// SK_XmlDoc objects and two SK_IntPointer objects, giving seven slots in signature
			// order.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				// p3 and p4 share the type SK_XmlDoc, and p5 and p6 share SK_IntPointer, so
				// swapping either pair still compiles and still matches the signature; only the
				// slot order tells them apart.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				__args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				__args [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_CallXmlWebService.(Lcom/garravan/client/interop/jni/plusnative/pointers/SK_ApiContext;ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_XmlDoc;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Every object argument, p0, p3, p4, p5 and p6, is kept alive; p1 is an int, and
				// p2 went across as native_p2, whose local reference is released last.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
				GC.KeepAlive (p5);
				GC.KeepAlive (p6);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeAddDays' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeAddDays", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeAddDays (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p1, int p2)
		{
			// The argument order is int, SK_StringPointer, int, matching
			// (IL...SK_StringPointer;I); p0 and p2 are both ints, so swapping them compiles and
			// still matches the signature.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeAddDays.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeAddMinutes' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeAddMinutes", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeAddMinutes (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p1, int p2)
		{
			// Same signature shape as SK_DateTimeAddDays; only the method name differs, and both
			// the key string and the Register attribute must name SK_DateTimeAddMinutes for this
			// wrapper to reach it.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeAddMinutes.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;I)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeCompareStrings' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeCompareStrings", "(ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeCompareStrings (int p0, string p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			// p1 and p2 are converted in that order and land in slots 1 and 2; both are strings,
			// so swapping them changes the call without any compile error.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				// p3 is the only object argument here, and so the only one kept alive in finally.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeCompareStrings.(ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p3);
				// Both local string references are deleted here, one per NewString call above.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeDaysRemaining' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeDaysRemaining", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeDaysRemaining (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			// One string and one SK_IntPointer, with signature
			// (ILjava/lang/String;L...SK_IntPointer;); SK_DateTimeTimeRemaining below has the same
			// layout, so the key string is the only thing routing the call to the right Java
			// method.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeDaysRemaining.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeGetCurrentString' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeGetCurrentString", "(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeGetCurrentString (int p0, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p1)
		{
			// No string argument here, so there is no local reference to create or delete; the
			// finally block only keeps p1 alive.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeGetCurrentString.(ILcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeTimeRemaining' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeTimeRemaining", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeTimeRemaining (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			// Same layout as SK_DateTimeDaysRemaining; the local reference for p1 is created
			// before the try so that it is in scope for the delete in finally.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeTimeRemaining.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeToFormattedString' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeToFormattedString", "(ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeToFormattedString (int p0, string p1, string p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p3)
		{
			// Two strings followed by an SK_StringPointer, like SK_DateTimeCompareStrings except
			// that the last object is an SK_StringPointer rather than an SK_IntPointer.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeToFormattedString.(ILjava/lang/String;Ljava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p3);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_DateTimeValidateApi' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_DateTimeValidateApi", "(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_DateTimeValidateApi (int p0, int p1, int p2, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p3)
		{
			// The signature (IIIL...SK_IntPointer;) gives four slots, three ints and one object;
			// the ints are copied into the array by value, so only p3 has to stay alive.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_DateTimeValidateApi.(IIILcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_FileDelete' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute ("SK_FileDelete", "(ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_FileDelete (int p0, string p1)
		{
			// The only static wrapper here with no object argument, just an int and a string, so
			// finally has no KeepAlive, only the delete of the local string reference.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_FileDelete.(ILjava/lang/String;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				// The SK_ResultCode is the only value that comes back from this call.
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_FilePathIsRemote' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_IntPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_FilePathIsRemote", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_FilePathIsRemote (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_IntPointer p2)
		{
			// int, string, SK_IntPointer: the same layout and cleanup as SK_DateTimeDaysRemaining,
			// reaching a different Java method only through the key string.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_FilePathIsRemote.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_IntPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garravan.client.interop.jni.plusnative']/class[@name='PLUSNative']/method[@name='SK_FileReadAllText' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.garravan.client.interop.jni.plusnative.pointers.SK_StringPointer']]"
		[global::Android.Runtime.RegisterAttribute ("SK_FileReadAllText", "(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", "")]
		public static unsafe global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode SK_FileReadAllText (int p0, string p1, global::Com.Garravan.Client.Interop.Jni.Plusnative.Pointers.SK_StringPointer p2)
		{
			// int, string, SK_StringPointer: like SK_FilePathIsRemote, except that the signature
			// ends in the SK_StringPointer type rather than SK_IntPointer.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("SK_FileReadAllText.(ILjava/lang/String;Lcom/garravan/client/interop/jni/plusnative/pointers/SK_StringPointer;)Lcom/garravan/client/interop/jni/plusnative/SK_ResultCode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garravan.Client.Interop.Jni.Plusnative.SK_ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// As in every wrapper with a string argument, the KeepAlive and the DeleteLocalRef
				// in finally run whether the call returns or throws, so no local reference
				// outlives the call.
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

	}
}
