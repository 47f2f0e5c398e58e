// Stands for the PLUSNative licence library (Java class com/garravan/client/interop/jni/plusnative/PLUSNative and
// its native code) and the licence server behind SK_CallXmlWebService. It refuses: every SK_* call answers a
// failure SK_ResultCode of its group, whatever context, key, file, date or request it is given; output pointers and
// documents are left as they are (empty/zero); initialize() answers false. Nothing can make it answer SK_ERROR_NONE.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Interop.PlusNative
{
	internal sealed class PLUSNative : JavaClass
	{
		static readonly Dictionary<string, string> _refusals = new (string Code, string Methods)[] {
			("SK_ERROR_INVALID_CLIENT_KEY", "ApiContextInitialize"),
			("SK_ERROR_CONTEXT_INVALID", "ApiContextSetFieldInt ApiContextSetFieldString ApiContextDispose"),
			("SK_ERROR_LIBRARY_FUNCTION_UNAVAILABLE", "ApiResultCodeToString SessionCodeGenerate HttpUrlEncodeString"),
			("SK_ERROR_COULD_NOT_LOAD_LICENSE", "PLUS_LicenseFileLoad PLUS_LicenseLoad PLUS_LicenseCreateNew PLUS_LicenseGetXmlDocument PLUS_LicenseGetDocumentString PLUS_LicenseDispose"),
			("SK_ERROR_COULD_NOT_SAVE_LICENSE", "PLUS_LicenseFileSave"),
			("SK_ERROR_LICENSE_ALIAS_VALIDATION_FAILED", "PLUS_LicenseAliasAdd PLUS_LicenseAliasGetCount PLUS_LicenseAliasGetTotal"),
			("SK_ERROR_LICENSE_SYSTEM_IDENTIFIERS_DONT_MATCH", "PLUS_SystemIdentifierAlgorithmAddCurrentIdentifiers PLUS_SystemIdentifierCompare " +
				"PLUS_SystemIdentifierCurrentGetContents PLUS_SystemIdentifierCurrentSetContents"),
			("SK_ERROR_PLATFORM_ERROR", "SystemVirtualMachineDetect SystemRemoteSessionDetect"),
			("SK_ERROR_WEBSERVICE_INVALID_CONFIGURATION", "SOLO_ActivateInstallationGetRequest SOLO_CheckInstallationStatusGetRequest " +
				"SOLO_DeactivateInstallationGetRequest SOLO_GetLicenseFileGetRequest SOLO_ManualRequestFileLoad SOLO_ManualRequestFileSave " +
				"SOLO_NetworkSessionCheckinGetRequest SOLO_NetworkSessionCheckoutGetRequest SOLO_NetworkSessionCloseGetRequest " +
				"SOLO_NetworkSessionOpenGetRequest SOLO_NetworkSessionPollGetRequest"),
			// The licence server refuses every request.
			("SK_ERROR_WEBSERVICE_RETURNED_FAILURE", "CallXmlWebService"),
			("SK_ERROR_HTTP_CONNECTION_FAILED", "HttpRequest HttpConnectionTest"),
			("SK_ERROR_TRIGGER_CODE_INVALID", "PLUS4_GenerateUserCode1Value PLUS4_GenerateUserCode2Value PLUS4_GetLicenseStatusRequest " +
				"PLUS4_GetLicenseStatusResponse PLUS4_GetRegDataRequest PLUS4_GetRegDataResponse PLUS4_GetTcDataRequest PLUS4_GetTcDataResponse " +
				"PLUS4_NDecrypt PLUS4_NEncrypt PLUS4_PostEvalDataResponse PLUS4_PostRegDataResponse PLUS4_ValidateTriggerCode"),
			("SK_ERROR_XML_PARSER_FAILED", "XmlDocumentCreateFromString XmlDocumentDecryptRsa XmlDocumentDispose XmlDocumentEncryptRsa " +
				"XmlDocumentGetDocumentString XmlDocumentLoadFile XmlElementAddNew XmlNodeGetDocument XmlNodeGetValueDateTimeString " +
				"XmlNodeGetValueDouble XmlNodeGetValueInt XmlNodeGetValueString XmlNodeSetDocument XmlNodeSetValueDateTimeString " +
				"XmlNodeSetValueDouble XmlNodeSetValueInt XmlNodeSetValueString"),
			("SK_ERROR_SYSTEM_TIME_VERIFICATION_FAILED", "DateTimeValidateApi"),
			("SK_ERROR_DATETIME_CONVERSION_FAILED", "DateTimeAddDays DateTimeAddMinutes DateTimeCompareStrings DateTimeDaysRemaining " +
				"DateTimeGetCurrentString DateTimeTimeRemaining DateTimeToFormattedString"),
			("SK_ERROR_COULD_NOT_READ_FILE", "FileReadAllText"),
			("SK_ERROR_COULD_NOT_WRITE_FILE", "FileWriteAllText"),
			("SK_ERROR_COULD_NOT_DELETE_FILE", "FileDelete"),
			("SK_ERROR_IO_OPERATION_FAILED", "FilePathIsRemote"),
			("SK_ERROR_COULD_NOT_READ_REGISTRY_KEY", "RegistryValueGet"),
			("SK_ERROR_COULD_NOT_WRITE_REGISTRY_KEY", "RegistryValueSet"),
			("SK_ERROR_COULD_NOT_SET_PERMISSIONS", "PermissionsGrantControlToWorld"),
		}.SelectMany (r => r.Methods.Split (' ').Select (m => ("SK_" + m, r.Code))).ToDictionary (r => r.Item1, r => r.Code);

		public PLUSNative () : base (ClassPath.Package + "PLUSNative") { }

		public override object InvokeStatic (string name, string sig, object[] args)
		{
			if (name == "initialize" && sig == "()Z")
				return false;
			if (_refusals.TryGetValue (name, out var code) && sig.EndsWith (")L" + ClassPath.ResultCode.Name + ";", StringComparison.Ordinal))
				return ClassPath.ResultCode [code];
			return base.InvokeStatic (name, sig, args);
		}
	}
}
