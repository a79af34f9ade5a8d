namespace NorviVia.i18n.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class SecurityMessageResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal SecurityMessageResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("NorviVia.i18n.Resources.SecurityMessageResources", typeof(SecurityMessageResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivationCodeMissing {
            get {
                return ResourceManager.GetString("ActivationCodeMissing", resourceCulture);
            }
        }
        
        public static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }
        
        public static string ButtonCloseApplication {
            get {
                return ResourceManager.GetString("ButtonCloseApplication", resourceCulture);
            }
        }
        
        public static string ButtonCloseNagWindow {
            get {
                return ResourceManager.GetString("ButtonCloseNagWindow", resourceCulture);
            }
        }
        
        public static string ButtonCloseWindow {
            get {
                return ResourceManager.GetString("ButtonCloseWindow", resourceCulture);
            }
        }
        
        public static string ButtonConfirm {
            get {
                return ResourceManager.GetString("ButtonConfirm", resourceCulture);
            }
        }
        
        public static string ButtonInvalidateLicense {
            get {
                return ResourceManager.GetString("ButtonInvalidateLicense", resourceCulture);
            }
        }
        
        public static string ButtonLoadLicense {
            get {
                return ResourceManager.GetString("ButtonLoadLicense", resourceCulture);
            }
        }
        
        public static string ButtonLoadLicenseFile {
            get {
                return ResourceManager.GetString("ButtonLoadLicenseFile", resourceCulture);
            }
        }
        
        public static string ButtonReactivateLicense {
            get {
                return ResourceManager.GetString("ButtonReactivateLicense", resourceCulture);
            }
        }
        
        public static string ButtonRepeatAction {
            get {
                return ResourceManager.GetString("ButtonRepeatAction", resourceCulture);
            }
        }
        
        public static string ButtonRequestDemoLicense {
            get {
                return ResourceManager.GetString("ButtonRequestDemoLicense", resourceCulture);
            }
        }
        
        public static string ButtonRequestFullLicense {
            get {
                return ResourceManager.GetString("ButtonRequestFullLicense", resourceCulture);
            }
        }
        
        public static string ButtonSendConfirmationCode {
            get {
                return ResourceManager.GetString("ButtonSendConfirmationCode", resourceCulture);
            }
        }
        
        public static string ButtonSendRegistration {
            get {
                return ResourceManager.GetString("ButtonSendRegistration", resourceCulture);
            }
        }
        
        public static string CheckConfirmationCodeFailure {
            get {
                return ResourceManager.GetString("CheckConfirmationCodeFailure", resourceCulture);
            }
        }
        
        public static string CheckConfirmationCodeSuccessful {
            get {
                return ResourceManager.GetString("CheckConfirmationCodeSuccessful", resourceCulture);
            }
        }
        
        public static string ContacctSupprot {
            get {
                return ResourceManager.GetString("ContacctSupprot", resourceCulture);
            }
        }
        
        public static string ErrorHardwareKeyInvalidated {
            get {
                return ResourceManager.GetString("ErrorHardwareKeyInvalidated", resourceCulture);
            }
        }
        
        public static string ErrorSendEmailFailure {
            get {
                return ResourceManager.GetString("ErrorSendEmailFailure", resourceCulture);
            }
        }
        
        public static string FillCity {
            get {
                return ResourceManager.GetString("FillCity", resourceCulture);
            }
        }
        
        public static string FillCompany {
            get {
                return ResourceManager.GetString("FillCompany", resourceCulture);
            }
        }
        
        public static string FillCountry {
            get {
                return ResourceManager.GetString("FillCountry", resourceCulture);
            }
        }
        
        public static string FillEmail {
            get {
                return ResourceManager.GetString("FillEmail", resourceCulture);
            }
        }
        
        public static string FillName {
            get {
                return ResourceManager.GetString("FillName", resourceCulture);
            }
        }
        
        public static string FillPhone {
            get {
                return ResourceManager.GetString("FillPhone", resourceCulture);
            }
        }
        
        public static string FillStreet {
            get {
                return ResourceManager.GetString("FillStreet", resourceCulture);
            }
        }
        
        public static string FillZipCode {
            get {
                return ResourceManager.GetString("FillZipCode", resourceCulture);
            }
        }
        
        public static string GetLicenseError {
            get {
                return ResourceManager.GetString("GetLicenseError", resourceCulture);
            }
        }
        
        public static string HeaderAdditionalInformationData {
            get {
                return ResourceManager.GetString("HeaderAdditionalInformationData", resourceCulture);
            }
        }
        
        public static string HeaderInvalidateLicense {
            get {
                return ResourceManager.GetString("HeaderInvalidateLicense", resourceCulture);
            }
        }
        
        public static string HeaderInvalidLicense {
            get {
                return ResourceManager.GetString("HeaderInvalidLicense", resourceCulture);
            }
        }
        
        public static string HeaderInvoiceData {
            get {
                return ResourceManager.GetString("HeaderInvoiceData", resourceCulture);
            }
        }
        
        public static string HeaderReactivateLicense {
            get {
                return ResourceManager.GetString("HeaderReactivateLicense", resourceCulture);
            }
        }
        
        public static string HeaderRegistrationData {
            get {
                return ResourceManager.GetString("HeaderRegistrationData", resourceCulture);
            }
        }
        
        public static string HeaderUnlockCode {
            get {
                return ResourceManager.GetString("HeaderUnlockCode", resourceCulture);
            }
        }
        
        public static string InfoAdditionalInformationData {
            get {
                return ResourceManager.GetString("InfoAdditionalInformationData", resourceCulture);
            }
        }
        
        public static string InfoChooseLicense {
            get {
                return ResourceManager.GetString("InfoChooseLicense", resourceCulture);
            }
        }
        
        public static string InfoConfirmationCode {
            get {
                return ResourceManager.GetString("InfoConfirmationCode", resourceCulture);
            }
        }
        
        public static string InfoEvaluationTime {
            get {
                return ResourceManager.GetString("InfoEvaluationTime", resourceCulture);
            }
        }
        
        public static string InfoInvalidateLicense {
            get {
                return ResourceManager.GetString("InfoInvalidateLicense", resourceCulture);
            }
        }
        
        public static string InfoInvoiceData {
            get {
                return ResourceManager.GetString("InfoInvoiceData", resourceCulture);
            }
        }
        
        public static string InfoLicenseExpired {
            get {
                return ResourceManager.GetString("InfoLicenseExpired", resourceCulture);
            }
        }
        
        public static string InfoLicenseValidUntil {
            get {
                return ResourceManager.GetString("InfoLicenseValidUntil", resourceCulture);
            }
        }
        
        public static string InfoNagWindow {
            get {
                return ResourceManager.GetString("InfoNagWindow", resourceCulture);
            }
        }
        
        public static string InfoReactivateLicense {
            get {
                return ResourceManager.GetString("InfoReactivateLicense", resourceCulture);
            }
        }
        
        public static string InfoReactivateLicenseHid {
            get {
                return ResourceManager.GetString("InfoReactivateLicenseHid", resourceCulture);
            }
        }
        
        public static string InfoRegistrationData {
            get {
                return ResourceManager.GetString("InfoRegistrationData", resourceCulture);
            }
        }
        
        public static string InfoReloadLicenseFile {
            get {
                return ResourceManager.GetString("InfoReloadLicenseFile", resourceCulture);
            }
        }
        
        public static string InfoUnlockCode {
            get {
                return ResourceManager.GetString("InfoUnlockCode", resourceCulture);
            }
        }
        
        public static string InfoUnlockCodeToolTip {
            get {
                return ResourceManager.GetString("InfoUnlockCodeToolTip", resourceCulture);
            }
        }
        
        public static string InvalidateLicenseCheck {
            get {
                return ResourceManager.GetString("InvalidateLicenseCheck", resourceCulture);
            }
        }
        
        public static string InvalidCustomeNumber {
            get {
                return ResourceManager.GetString("InvalidCustomeNumber", resourceCulture);
            }
        }
        
        public static string InvalidInvoiceDate {
            get {
                return ResourceManager.GetString("InvalidInvoiceDate", resourceCulture);
            }
        }
        
        public static string InvalidInvoiceNumber {
            get {
                return ResourceManager.GetString("InvalidInvoiceNumber", resourceCulture);
            }
        }
        
        public static string LabelCity {
            get {
                return ResourceManager.GetString("LabelCity", resourceCulture);
            }
        }
        
        public static string LabelCompany {
            get {
                return ResourceManager.GetString("LabelCompany", resourceCulture);
            }
        }
        
        public static string LabelConfirmationCode {
            get {
                return ResourceManager.GetString("LabelConfirmationCode", resourceCulture);
            }
        }
        
        public static string LabelCountry {
            get {
                return ResourceManager.GetString("LabelCountry", resourceCulture);
            }
        }
        
        public static string LabelCustomerNumber {
            get {
                return ResourceManager.GetString("LabelCustomerNumber", resourceCulture);
            }
        }
        
        public static string LabelDongleSerial {
            get {
                return ResourceManager.GetString("LabelDongleSerial", resourceCulture);
            }
        }
        
        public static string LabelEmail {
            get {
                return ResourceManager.GetString("LabelEmail", resourceCulture);
            }
        }
        
        public static string LabelHardwareId {
            get {
                return ResourceManager.GetString("LabelHardwareId", resourceCulture);
            }
        }
        
        public static string LabelInvoiceDate {
            get {
                return ResourceManager.GetString("LabelInvoiceDate", resourceCulture);
            }
        }
        
        public static string LabelInvoiceNumber {
            get {
                return ResourceManager.GetString("LabelInvoiceNumber", resourceCulture);
            }
        }
        
        public static string LabelName {
            get {
                return ResourceManager.GetString("LabelName", resourceCulture);
            }
        }
        
        public static string LabelPhone {
            get {
                return ResourceManager.GetString("LabelPhone", resourceCulture);
            }
        }
        
        public static string LabelStreet {
            get {
                return ResourceManager.GetString("LabelStreet", resourceCulture);
            }
        }
        
        public static string LabelZipCode {
            get {
                return ResourceManager.GetString("LabelZipCode", resourceCulture);
            }
        }
        
        public static string LicenseDemoInfo {
            get {
                return ResourceManager.GetString("LicenseDemoInfo", resourceCulture);
            }
        }
        
        public static string LicenseFullInfo {
            get {
                return ResourceManager.GetString("LicenseFullInfo", resourceCulture);
            }
        }
        
        public static string LicenseFullLimitedInfo {
            get {
                return ResourceManager.GetString("LicenseFullLimitedInfo", resourceCulture);
            }
        }
        
        public static string LicenseInvalidInfo {
            get {
                return ResourceManager.GetString("LicenseInvalidInfo", resourceCulture);
            }
        }
        
        public static string LicenseTypeDemo {
            get {
                return ResourceManager.GetString("LicenseTypeDemo", resourceCulture);
            }
        }
        
        public static string LicenseTypeFull {
            get {
                return ResourceManager.GetString("LicenseTypeFull", resourceCulture);
            }
        }
        
        public static string LicenseValidUntilInfo {
            get {
                return ResourceManager.GetString("LicenseValidUntilInfo", resourceCulture);
            }
        }
        
        public static string QuestionInvalidateLicense {
            get {
                return ResourceManager.GetString("QuestionInvalidateLicense", resourceCulture);
            }
        }
        
        public static string ReactivateLicenseNotSuccessful {
            get {
                return ResourceManager.GetString("ReactivateLicenseNotSuccessful", resourceCulture);
            }
        }
        
        public static string ReactivateLicenseSuccessful {
            get {
                return ResourceManager.GetString("ReactivateLicenseSuccessful", resourceCulture);
            }
        }
        
        public static string RegistrationWindowCaption {
            get {
                return ResourceManager.GetString("RegistrationWindowCaption", resourceCulture);
            }
        }
        
        public static string SavingLicenseFileError {
            get {
                return ResourceManager.GetString("SavingLicenseFileError", resourceCulture);
            }
        }
        
        public static string SavingLicenseFileException {
            get {
                return ResourceManager.GetString("SavingLicenseFileException", resourceCulture);
            }
        }
        
        public static string SavingLicenseFileSuccessful {
            get {
                return ResourceManager.GetString("SavingLicenseFileSuccessful", resourceCulture);
            }
        }
        
        public static string SendingDataException {
            get {
                return ResourceManager.GetString("SendingDataException", resourceCulture);
            }
        }
        
        public static string SendingDataFailure {
            get {
                return ResourceManager.GetString("SendingDataFailure", resourceCulture);
            }
        }
        
        public static string SendingDataToServer {
            get {
                return ResourceManager.GetString("SendingDataToServer", resourceCulture);
            }
        }
        
        public static string SendingDataUnknownError {
            get {
                return ResourceManager.GetString("SendingDataUnknownError", resourceCulture);
            }
        }
        
        public static string SendingRegistrationDataSuccessful {
            get {
                return ResourceManager.GetString("SendingRegistrationDataSuccessful", resourceCulture);
            }
        }
    }
}
