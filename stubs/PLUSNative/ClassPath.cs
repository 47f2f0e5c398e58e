// Stands for the Java classes of the PLUSNative licence library jar (com/garravan/client/interop/jni/plusnative):
// its enums with their constants, the pointer holders, the API context, the XML document handle and the
// PLUSNative class itself (PLUSNative.cs). These are the classes the Java VM stand-in (Jvm.cs) can load.

namespace Android.Interop.PlusNative
{
	internal static class ClassPath
	{
		public const string Package = "com/garravan/client/interop/jni/plusnative/";

		public static readonly JavaEnum ResultCode = new (Package + "SK_ResultCode",
			"SK_ERROR_NONE SK_ERROR_CONTEXT_INVALID SK_ERROR_COULD_NOT_DELETE_FILE SK_ERROR_COULD_NOT_LOAD_LICENSE SK_ERROR_COULD_NOT_LOAD_VOLUME_DOWNLOADABLE_LICENSE " +
			"SK_ERROR_COULD_NOT_OPEN_FILE SK_ERROR_COULD_NOT_OPEN_REGISTRY_KEY SK_ERROR_COULD_NOT_READ_FILE SK_ERROR_COULD_NOT_READ_PERMISSIONS SK_ERROR_COULD_NOT_READ_REGISTRY_KEY " +
			"SK_ERROR_COULD_NOT_SAVE_LICENSE SK_ERROR_COULD_NOT_SAVE_NETWORK_CERTIFICATE SK_ERROR_COULD_NOT_SET_PERMISSIONS SK_ERROR_COULD_NOT_WRITE_FILE SK_ERROR_COULD_NOT_WRITE_REGISTRY_KEY " +
			"SK_ERROR_DATETIME_CONVERSION_FAILED SK_ERROR_DECRYPTION_FAILED SK_ERROR_ENCRYPTION_FAILED SK_ERROR_HTTP_CONNECTION_FAILED SK_ERROR_HTTP_COULD_NOT_RESOLVE_HOST " +
			"SK_ERROR_HTTP_INITIALIZATION_FAILED SK_ERROR_INSTALLATIONID_REQUIRED SK_ERROR_INVALID_ARGUMENTS SK_ERROR_INVALID_CLIENT_KEY SK_ERROR_INVALID_DATA SK_ERROR_INVALID_LICENSE_TYPE " +
			"SK_ERROR_INVALID_PRODUCTID SK_ERROR_INVALID_PRODUCTOPTIONID SK_ERROR_INVALID_SERVER_KEY SK_ERROR_IO_OPERATION_FAILED SK_ERROR_LIBRARY_FUNCTION_UNAVAILABLE " +
			"SK_ERROR_LIBRARY_UNAVAILABLE SK_ERROR_LICENSE_ALIAS_VALIDATION_FAILED SK_ERROR_LICENSE_ALIAS_VALIDATION_TIME_MISMATCH SK_ERROR_LICENSE_EXPIRED SK_ERROR_LICENSE_NOT_EFFECTIVE_YET " +
			"SK_ERROR_LICENSE_SYSTEM_IDENTIFIERS_DONT_MATCH SK_ERROR_MEMORY_ALLOCATION SK_ERROR_MODULE_NOT_ACTIVE SK_ERROR_NETWORK_CERTIFICATE_INVALID_PATH SK_ERROR_NETWORK_CERTIFICATE_REQUIRED " +
			"SK_ERROR_NETWORK_LICENSE_FULL SK_ERROR_NETWORK_SEMAPHORE_INVALID_PATH SK_ERROR_NETWORK_SEMAPHORE_LOCK_FAILED SK_ERROR_PLATFORM_ERROR SK_ERROR_PLUS_EVALUATION_INVALID " +
			"SK_ERROR_PLUS_EVALUATION_WARNING SK_ERROR_REMOTE_SESSION_DETECTED SK_ERROR_REQUIRED_SERVER_VALIDATION_FAILED SK_ERROR_SESSION_VERIFICATION_FAILED SK_ERROR_SIGNING_FAILED " +
			"SK_ERROR_SSL_CERTIFICATE_EXPORT_FAILED SK_ERROR_SSL_CERTIFICATE_UNAVAILABLE SK_ERROR_SSL_FAILED SK_ERROR_STRING_CONVERSION_FAILED SK_ERROR_SYSTEM_TIME_INVALID " +
			"SK_ERROR_SYSTEM_TIME_VERIFICATION_FAILED SK_ERROR_TRIGGER_CODE_EVENT_DATA_INVALID SK_ERROR_TRIGGER_CODE_INVALID SK_ERROR_UNSUPPORTED_OS SK_ERROR_VERIFICATION_FAILED " +
			"SK_ERROR_VIRTUAL_MACHINE_DETECTED SK_ERROR_WEBSERVICE_CALL_FAILED SK_ERROR_WEBSERVICE_INVALID_CONFIGURATION SK_ERROR_WEBSERVICE_RETURNED_FAILURE SK_ERROR_XML_NODE_MISSING " +
			"SK_ERROR_XML_PARSER_FAILED");

		public static readonly JavaClass[] Classes = {
			ResultCode,
			new PLUSNative (),
			new JavaClass (Package + "SK_FlagsConstants"),
			new JavaEnum (Package + "SK_ApiContext_IntFields", "SK_APICONTEXT_PRODUCTID SK_APICONTEXT_PRODUCTOPTIONID SK_APICONTEXT_LICENSE_WRITABLE " +
				"SK_APICONTEXT_WEBSERVICE_CONNECTTIMEOUT SK_APICONTEXT_WEBSERVICE_READTIMEOUT SK_APICONTEXT_NET_SESSION_DATE_TIME_THRESHOLD SK_APICONTEXT_NET_SESSION_VALIDATE_SYS_IDENTIFIERS"),
			new JavaEnum (Package + "SK_ApiContext_StringFields", "SK_APICONTEXT_ENVELOPEKEY SK_APICONTEXT_PRODUCTVERSION SK_APICONTEXT_WEBSERVICE_PROXY " +
				"SK_APICONTEXT_WEBSERVICE_PROXYUSERNAME SK_APICONTEXT_WEBSERVICE_PROXYPASSWORD"),
			new JavaEnum (Package + "SK_PathType", "SK_PATH_TYPE_FILE SK_PATH_TYPE_FOLDER SK_PATH_TYPE_REGISTRY"),
			new JavaEnum (Package + "SK_ProductOptionType", "SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_DAYSLEFT " +
				"SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_FIXEDVALUE SK_PRODUCT_OPTION_TYPE_ACTIVATIONCODE_WITH_QUANTITY SK_PRODUCT_OPTION_TYPE_CUSTOM " +
				"SK_PRODUCT_OPTION_TYPE_DOWNLOADABLE_LICENSE_WITH_TRIGGERCODE_VALIDATION SK_PRODUCT_OPTION_TYPE_VOLUME_LICENSE"),
			new JavaEnum (Package + "SK_RemoteSessionTypes", "SK_REMOTE_SESSION_NONE SK_REMOTE_SESSION_TERMINAL_SERVICES"),
			new JavaEnum (Package + "SK_SystemIdentifierAlgorithm", "SK_SYSTEM_IDENTIFIER_ALGORITHM_HARDDISKVOLUMESERIALS SK_SYSTEM_IDENTIFIER_ALGORITHM_COMPUTERNAME"),
			new JavaClass (Package + "pointers/SK_ApiContext"),
			new XmlDoc (),
			new Pointer (Package + "pointers/SK_IntPointer", "I", 0),
			new Pointer (Package + "pointers/SK_DoublePointer", "D", 0d),
			new Pointer (Package + "pointers/SK_StringPointer", "Ljava/lang/String;", ""),
		};

		// pointers/SK_XmlDoc: a document handle, made only by the static empty().
		sealed class XmlDoc : JavaClass
		{
			public XmlDoc () : base (Package + "pointers/SK_XmlDoc") { }

			public override object InvokeStatic (string name, string sig, object[] args) =>
				name == "empty" && sig == "()L" + Name + ";" ? new JavaObject (this) : base.InvokeStatic (name, sig, args);
		}

		// pointers/SK_*Pointer: a holder of one value of the given JNI type, read and written by getValue/setValue.
		sealed class Pointer : JavaClass
		{
			readonly string _type;
			readonly object _empty;

			public Pointer (string name, string type, object empty) : base (name) { _type = type; _empty = empty; }

			public override void Construct (JavaObject self, string sig, object[] args)
			{
				base.Construct (self, sig, args);
				self.Value = _empty;
			}

			public override object Invoke (JavaObject self, string name, string sig, object[] args)
			{
				if (name == "getValue" && sig == "()" + _type)
					return self.Value;
				if (name == "setValue" && sig == "(" + _type + ")V")
					return self.Value = args [0];
				return base.Invoke (self, name, sig, args);
			}
		}
	}
}
