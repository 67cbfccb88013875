namespace Csla.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Csla.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActionExtenderCloseConfirmation {
            get {
                return ResourceManager.GetString("ActionExtenderCloseConfirmation", resourceCulture);
            }
        }
        
        internal static string ActionExtenderDirtyWarningMessagePropertyDefault {
            get {
                return ResourceManager.GetString("ActionExtenderDirtyWarningMessagePropertyDefault", resourceCulture);
            }
        }
        
        internal static string ActionExtenderInvalidBindingSourceCast {
            get {
                return ResourceManager.GetString("ActionExtenderInvalidBindingSourceCast", resourceCulture);
            }
        }
        
        internal static string ActionExtenderInvalidBusinessObjectBaseCast {
            get {
                return ResourceManager.GetString("ActionExtenderInvalidBusinessObjectBaseCast", resourceCulture);
            }
        }
        
        internal static string ActionExtenderSourceMustBeBindingSource {
            get {
                return ResourceManager.GetString("ActionExtenderSourceMustBeBindingSource", resourceCulture);
            }
        }
        
        internal static string ActionExtenderWarnOnCancelMessagePropertyDefault {
            get {
                return ResourceManager.GetString("ActionExtenderWarnOnCancelMessagePropertyDefault", resourceCulture);
            }
        }
        
        internal static string ArrayIsMultiDimensional {
            get {
                return ResourceManager.GetString("ArrayIsMultiDimensional", resourceCulture);
            }
        }
        
        internal static string AuthenticationProviderDoesNotImplementIAuthorizeDataPortal {
            get {
                return ResourceManager.GetString("AuthenticationProviderDoesNotImplementIAuthorizeDataPortal", resourceCulture);
            }
        }
        
        internal static string AuthorizationProviderNameNotSpecified {
            get {
                return ResourceManager.GetString("AuthorizationProviderNameNotSpecified", resourceCulture);
            }
        }
        
        internal static string BindingSourceNotProvided {
            get {
                return ResourceManager.GetString("BindingSourceNotProvided", resourceCulture);
            }
        }
        
        internal static string BrokenRulesMergeException {
            get {
                return ResourceManager.GetString("BrokenRulesMergeException", resourceCulture);
            }
        }
        
        internal static string BusinessPrincipalException {
            get {
                return ResourceManager.GetString("BusinessPrincipalException", resourceCulture);
            }
        }
        
        internal static string BusyObjectsMayNotBeMarkedBusy {
            get {
                return ResourceManager.GetString("BusyObjectsMayNotBeMarkedBusy", resourceCulture);
            }
        }
        
        internal static string BusyObjectsMayNotBeSaved {
            get {
                return ResourceManager.GetString("BusyObjectsMayNotBeSaved", resourceCulture);
            }
        }
        
        internal static string CannotHaveMemberEqualsMemberInAnExpression {
            get {
                return ResourceManager.GetString("CannotHaveMemberEqualsMemberInAnExpression", resourceCulture);
            }
        }
        
        internal static string CannotSerializeCollectionsNotOfIMobileObject {
            get {
                return ResourceManager.GetString("CannotSerializeCollectionsNotOfIMobileObject", resourceCulture);
            }
        }
        
        internal static string CanReadAuthorizationRuleDescription {
            get {
                return ResourceManager.GetString("CanReadAuthorizationRuleDescription", resourceCulture);
            }
        }
        
        internal static string CanWriteAuthorizationRuleDescription {
            get {
                return ResourceManager.GetString("CanWriteAuthorizationRuleDescription", resourceCulture);
            }
        }
        
        internal static string ChangeInvalidException {
            get {
                return ResourceManager.GetString("ChangeInvalidException", resourceCulture);
            }
        }
        
        internal static string ChildDeleteException {
            get {
                return ResourceManager.GetString("ChildDeleteException", resourceCulture);
            }
        }
        
        internal static string ClearInvalidException {
            get {
                return ResourceManager.GetString("ClearInvalidException", resourceCulture);
            }
        }
        
        internal static string ClientQueryIsInvalid {
            get {
                return ResourceManager.GetString("ClientQueryIsInvalid", resourceCulture);
            }
        }
        
        internal static string ConstructorsWithParametersNotSupported {
            get {
                return ResourceManager.GetString("ConstructorsWithParametersNotSupported", resourceCulture);
            }
        }
        
        internal static string CreateMethodNameNotSpecified {
            get {
                return ResourceManager.GetString("CreateMethodNameNotSpecified", resourceCulture);
            }
        }
        
        internal static string CreateNotSupportedException {
            get {
                return ResourceManager.GetString("CreateNotSupportedException", resourceCulture);
            }
        }
        
        internal static string CslaAuthenticationProviderNotSet {
            get {
                return ResourceManager.GetString("CslaAuthenticationProviderNotSet", resourceCulture);
            }
        }
        
        internal static string DatabaseNameNotFound {
            get {
                return ResourceManager.GetString("DatabaseNameNotFound", resourceCulture);
            }
        }
        
        internal static string DefaultConstructor {
            get {
                return ResourceManager.GetString("DefaultConstructor", resourceCulture);
            }
        }
        
        internal static string DeleteMethodNameNotSpecified {
            get {
                return ResourceManager.GetString("DeleteMethodNameNotSpecified", resourceCulture);
            }
        }
        
        internal static string DeleteNotSupportedException {
            get {
                return ResourceManager.GetString("DeleteNotSupportedException", resourceCulture);
            }
        }
        
        internal static string EditLevelMismatchException {
            get {
                return ResourceManager.GetString("EditLevelMismatchException", resourceCulture);
            }
        }
        
        internal static string ErrorReadingValueException {
            get {
                return ResourceManager.GetString("ErrorReadingValueException", resourceCulture);
            }
        }
        
        internal static string ExceptionOccurredDuringSaveOperation {
            get {
                return ResourceManager.GetString("ExceptionOccurredDuringSaveOperation", resourceCulture);
            }
        }
        
        internal static string ExecuteNotSupportedException {
            get {
                return ResourceManager.GetString("ExecuteNotSupportedException", resourceCulture);
            }
        }
        
        internal static string ExpressionTypeNotSupportedToObtainValue {
            get {
                return ResourceManager.GetString("ExpressionTypeNotSupportedToObtainValue", resourceCulture);
            }
        }
        
        internal static string FactoryTypeNotFoundException {
            get {
                return ResourceManager.GetString("FactoryTypeNotFoundException", resourceCulture);
            }
        }
        
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        internal static string FailedOnServer {
            get {
                return ResourceManager.GetString("FailedOnServer", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon favicon {
            get {
                object obj = ResourceManager.GetObject("favicon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string FetchMethodNameNotSpecified {
            get {
                return ResourceManager.GetString("FetchMethodNameNotSpecified", resourceCulture);
            }
        }
        
        internal static string FetchNotSupportedException {
            get {
                return ResourceManager.GetString("FetchNotSupportedException", resourceCulture);
            }
        }
        
        internal static string FilterRequiredException {
            get {
                return ResourceManager.GetString("FilterRequiredException", resourceCulture);
            }
        }
        
        internal static string GetIdValueCantBeNull {
            get {
                return ResourceManager.GetString("GetIdValueCantBeNull", resourceCulture);
            }
        }
        
        internal static string IEditableCollectionRequiredException {
            get {
                return ResourceManager.GetString("IEditableCollectionRequiredException", resourceCulture);
            }
        }
        
        internal static string IManagePropertiesRequiredException {
            get {
                return ResourceManager.GetString("IManagePropertiesRequiredException", resourceCulture);
            }
        }
        
        internal static string IndexIsOutOfRange {
            get {
                return ResourceManager.GetString("IndexIsOutOfRange", resourceCulture);
            }
        }
        
        internal static string InsertInvalidException {
            get {
                return ResourceManager.GetString("InsertInvalidException", resourceCulture);
            }
        }
        
        internal static string InsertNotSupportedException {
            get {
                return ResourceManager.GetString("InsertNotSupportedException", resourceCulture);
            }
        }
        
        internal static string InvalidRuleMethodException {
            get {
                return ResourceManager.GetString("InvalidRuleMethodException", resourceCulture);
            }
        }
        
        internal static string MaxValueRule {
            get {
                return ResourceManager.GetString("MaxValueRule", resourceCulture);
            }
        }
        
        internal static string MemberNotFoundException {
            get {
                return ResourceManager.GetString("MemberNotFoundException", resourceCulture);
            }
        }
        
        internal static string MethodCallFailed {
            get {
                return ResourceManager.GetString("MethodCallFailed", resourceCulture);
            }
        }
        
        internal static string MethodExecuteNotAllowed {
            get {
                return ResourceManager.GetString("MethodExecuteNotAllowed", resourceCulture);
            }
        }
        
        internal static string MethodNotImplemented {
            get {
                return ResourceManager.GetString("MethodNotImplemented", resourceCulture);
            }
        }
        
        internal static string MinValueRule {
            get {
                return ResourceManager.GetString("MinValueRule", resourceCulture);
            }
        }
        
        internal static string MobileFormatterUnableToDeserialize {
            get {
                return ResourceManager.GetString("MobileFormatterUnableToDeserialize", resourceCulture);
            }
        }
        
        internal static string MustImplementIMobileObject {
            get {
                return ResourceManager.GetString("MustImplementIMobileObject", resourceCulture);
            }
        }
        
        internal static string NoApplyEditChildException {
            get {
                return ResourceManager.GetString("NoApplyEditChildException", resourceCulture);
            }
        }
        
        internal static string NoBeginEditChildException {
            get {
                return ResourceManager.GetString("NoBeginEditChildException", resourceCulture);
            }
        }
        
        internal static string NoCancelEditChildException {
            get {
                return ResourceManager.GetString("NoCancelEditChildException", resourceCulture);
            }
        }
        
        internal static string NoDeleteRootException {
            get {
                return ResourceManager.GetString("NoDeleteRootException", resourceCulture);
            }
        }
        
        internal static string NoPrincipalAllowedException {
            get {
                return ResourceManager.GetString("NoPrincipalAllowedException", resourceCulture);
            }
        }
        
        internal static string NoSaveChildException {
            get {
                return ResourceManager.GetString("NoSaveChildException", resourceCulture);
            }
        }
        
        internal static string NoSaveEditingException {
            get {
                return ResourceManager.GetString("NoSaveEditingException", resourceCulture);
            }
        }
        
        internal static string NoSaveInvalidException {
            get {
                return ResourceManager.GetString("NoSaveInvalidException", resourceCulture);
            }
        }
        
        internal static string NoSuchFactoryMethod {
            get {
                return ResourceManager.GetString("NoSuchFactoryMethod", resourceCulture);
            }
        }
        
        internal static string NoSuchValueExistsException {
            get {
                return ResourceManager.GetString("NoSuchValueExistsException", resourceCulture);
            }
        }
        
        internal static string NothingNotValid {
            get {
                return ResourceManager.GetString("NothingNotValid", resourceCulture);
            }
        }
        
        internal static string NullArrayReference {
            get {
                return ResourceManager.GetString("NullArrayReference", resourceCulture);
            }
        }
        
        internal static string ObjectNotSerializableFormatted {
            get {
                return ResourceManager.GetString("ObjectNotSerializableFormatted", resourceCulture);
            }
        }
        
        internal static string ObjectTypeCouldNotBeLoaded {
            get {
                return ResourceManager.GetString("ObjectTypeCouldNotBeLoaded", resourceCulture);
            }
        }
        
        internal static string ParentSetException {
            get {
                return ResourceManager.GetString("ParentSetException", resourceCulture);
            }
        }
        
        internal static string PrimitiveTypeRequired {
            get {
                return ResourceManager.GetString("PrimitiveTypeRequired", resourceCulture);
            }
        }
        
        internal static string PropertyCopyFailed {
            get {
                return ResourceManager.GetString("PropertyCopyFailed", resourceCulture);
            }
        }
        
        internal static string PropertyGetNotAllowed {
            get {
                return ResourceManager.GetString("PropertyGetNotAllowed", resourceCulture);
            }
        }
        
        internal static string PropertyLoadException {
            get {
                return ResourceManager.GetString("PropertyLoadException", resourceCulture);
            }
        }
        
        internal static string PropertyNotRegistered {
            get {
                return ResourceManager.GetString("PropertyNotRegistered", resourceCulture);
            }
        }
        
        internal static string PropertyRegisterNotAllowed {
            get {
                return ResourceManager.GetString("PropertyRegisterNotAllowed", resourceCulture);
            }
        }
        
        internal static string PropertySetNotAllowed {
            get {
                return ResourceManager.GetString("PropertySetNotAllowed", resourceCulture);
            }
        }
        
        internal static string RegExMatchRule {
            get {
                return ResourceManager.GetString("RegExMatchRule", resourceCulture);
            }
        }
        
        internal static string RemoveInvalidException {
            get {
                return ResourceManager.GetString("RemoveInvalidException", resourceCulture);
            }
        }
        
        internal static string SmartDateT {
            get {
                return ResourceManager.GetString("SmartDateT", resourceCulture);
            }
        }
        
        internal static string SmartDateToday {
            get {
                return ResourceManager.GetString("SmartDateToday", resourceCulture);
            }
        }
        
        internal static string SmartDateTom {
            get {
                return ResourceManager.GetString("SmartDateTom", resourceCulture);
            }
        }
        
        internal static string SmartDateTomorrow {
            get {
                return ResourceManager.GetString("SmartDateTomorrow", resourceCulture);
            }
        }
        
        internal static string SmartDateY {
            get {
                return ResourceManager.GetString("SmartDateY", resourceCulture);
            }
        }
        
        internal static string SmartDateYesterday {
            get {
                return ResourceManager.GetString("SmartDateYesterday", resourceCulture);
            }
        }
        
        internal static string SortingNotSupported {
            get {
                return ResourceManager.GetString("SortingNotSupported", resourceCulture);
            }
        }
        
        internal static string StringMaxLengthRule {
            get {
                return ResourceManager.GetString("StringMaxLengthRule", resourceCulture);
            }
        }
        
        internal static string StringMinLengthRule {
            get {
                return ResourceManager.GetString("StringMinLengthRule", resourceCulture);
            }
        }
        
        internal static string StringRequiredRule {
            get {
                return ResourceManager.GetString("StringRequiredRule", resourceCulture);
            }
        }
        
        internal static string StringToDateException {
            get {
                return ResourceManager.GetString("StringToDateException", resourceCulture);
            }
        }
        
        internal static string TypeLoadException {
            get {
                return ResourceManager.GetString("TypeLoadException", resourceCulture);
            }
        }
        
        internal static string UnhandledBindingType {
            get {
                return ResourceManager.GetString("UnhandledBindingType", resourceCulture);
            }
        }
        
        internal static string UnhandledExpressionType {
            get {
                return ResourceManager.GetString("UnhandledExpressionType", resourceCulture);
            }
        }
        
        internal static string UnRegisteredPropertyException {
            get {
                return ResourceManager.GetString("UnRegisteredPropertyException", resourceCulture);
            }
        }
        
        internal static string UpdateMethodNameNotSpecified {
            get {
                return ResourceManager.GetString("UpdateMethodNameNotSpecified", resourceCulture);
            }
        }
        
        internal static string UpdateNotSupportedException {
            get {
                return ResourceManager.GetString("UpdateNotSupportedException", resourceCulture);
            }
        }
        
        internal static string UserNotAuthorizedException {
            get {
                return ResourceManager.GetString("UserNotAuthorizedException", resourceCulture);
            }
        }
        
        internal static string ValidationRulesException {
            get {
                return ResourceManager.GetString("ValidationRulesException", resourceCulture);
            }
        }
        
        internal static string ValueNotSmartDateException {
            get {
                return ResourceManager.GetString("ValueNotSmartDateException", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
