namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public class TagReadItem : System.ComponentModel.INotifyPropertyChanged {


        [Newtonsoft.Json.JsonProperty("DeviceInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DeviceInfoTsModel DeviceInfo {
            get {
                return _deviceInfo;
            }
            set {
                if (_deviceInfo != value) {
                    _deviceInfo = value;
                    RaisePropertyChanged();
                }
            }
        }

        private DeviceInfoTsModel _deviceInfo;

        [Newtonsoft.Json.JsonProperty("Pointer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Pointer {
            get {
                return _pointer;
            }
            set {
                if (_pointer != value) {
                    _pointer = value;
                    RaisePropertyChanged();
                }
            }
        }

        private long? _pointer;

        [Newtonsoft.Json.JsonProperty("TagReadList", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.ObjectModel.ObservableCollection<TagReadContainer> TagReadList {
            get {
                return _tagReadList;
            }
            set {
                if (_tagReadList != value) {
                    _tagReadList = value;
                    RaisePropertyChanged();
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<TagReadContainer> _tagReadList;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;



        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TagReadItem FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TagReadItem>(data);
        }

        /// <summary>
        ///     Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Indicates which Property has raised the event.</param>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public class TagReadContainer : System.ComponentModel.INotifyPropertyChanged {


        [Newtonsoft.Json.JsonProperty("Pointer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Pointer {
            get {
                return _pointer;
            }
            set {
                if (_pointer != value) {
                    _pointer = value;
                    RaisePropertyChanged();
                }
            }
        }

        private long? _pointer;

        [Newtonsoft.Json.JsonProperty("TagRead", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TagReadTsModel TagRead {
            get {
                return _tagRead;
            }
            set {
                if (_tagRead != value) {
                    _tagRead = value;
                    RaisePropertyChanged();
                }
            }
        }

        private TagReadTsModel _tagRead;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;



        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TagReadContainer FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TagReadContainer>(data);
        }

        /// <summary>
        ///     Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Indicates which Property has raised the event.</param>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public class TagReadTsModel : System.ComponentModel.INotifyPropertyChanged {


        [Newtonsoft.Json.JsonProperty("ReadType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ReadType {
            get {
                return _readType;
            }
            set {
                if (_readType != value) {
                    _readType = value;
                    RaisePropertyChanged();
                }
            }
        }

        private int? _readType;

        [Newtonsoft.Json.JsonProperty("Moment", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Moment {
            get {
                return _moment;
            }
            set {
                if (_moment != value) {
                    _moment = value;
                    RaisePropertyChanged();
                }
            }
        }

        private System.DateTime? _moment;

        [Newtonsoft.Json.JsonProperty("UtcMoment", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? UtcMoment {
            get {
                return _utcMoment;
            }
            set {
                if (_utcMoment != value) {
                    _utcMoment = value;
                    RaisePropertyChanged();
                }
            }
        }

        private System.DateTime? _utcMoment;

        [Newtonsoft.Json.JsonProperty("Antena", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Antena {
            get {
                return _antena;
            }
            set {
                if (_antena != value) {
                    _antena = value;
                    RaisePropertyChanged();
                }
            }
        }

        private int? _antena;

        [Newtonsoft.Json.JsonProperty("Chip", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Chip {
            get {
                return _chip;
            }
            set {
                if (_chip != value) {
                    _chip = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _chip;

        [Newtonsoft.Json.JsonProperty("TimingPoint", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TimingPoint {
            get {
                return _timingPoint;
            }
            set {
                if (_timingPoint != value) {
                    _timingPoint = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _timingPoint;

        [Newtonsoft.Json.JsonProperty("RaceCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RaceCode {
            get {
                return _raceCode;
            }
            set {
                if (_raceCode != value) {
                    _raceCode = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _raceCode;

        [Newtonsoft.Json.JsonProperty("Payload", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.Dictionary<string, string> Payload {
            get {
                return _payload;
            }
            set {
                if (_payload != value) {
                    _payload = value;
                    RaisePropertyChanged();
                }
            }
        }

        private System.Collections.Generic.Dictionary<string, string> _payload;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;



        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TagReadTsModel FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TagReadTsModel>(data);
        }

        /// <summary>
        ///     Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Indicates which Property has raised the event.</param>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public class TsConnectorAccessEntry : System.ComponentModel.INotifyPropertyChanged {


        [Newtonsoft.Json.JsonProperty("RaceCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RaceCode {
            get {
                return _raceCode;
            }
            set {
                if (_raceCode != value) {
                    _raceCode = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _raceCode;

        [Newtonsoft.Json.JsonProperty("SystemVersion", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SystemVersion {
            get {
                return _systemVersion;
            }
            set {
                if (_systemVersion != value) {
                    _systemVersion = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _systemVersion;

        [Newtonsoft.Json.JsonProperty("SystemUser", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SystemUser {
            get {
                return _systemUser;
            }
            set {
                if (_systemUser != value) {
                    _systemUser = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _systemUser;

        [Newtonsoft.Json.JsonProperty("ZenvovikUser", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ZenvovikUser {
            get {
                return _zenvovikUser;
            }
            set {
                if (_zenvovikUser != value) {
                    _zenvovikUser = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _zenvovikUser;

        [Newtonsoft.Json.JsonProperty("TsConnectorVersion", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TsConnectorVersion {
            get {
                return _tsConnectorVersion;
            }
            set {
                if (_tsConnectorVersion != value) {
                    _tsConnectorVersion = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _tsConnectorVersion;

        [Newtonsoft.Json.JsonProperty("CurrentSessionUTCStart", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? CurrentSessionUTCStart {
            get {
                return _currentSessionUTCStart;
            }
            set {
                if (_currentSessionUTCStart != value) {
                    _currentSessionUTCStart = value;
                    RaisePropertyChanged();
                }
            }
        }

        private System.DateTime? _currentSessionUTCStart;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;



        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TsConnectorAccessEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TsConnectorAccessEntry>(data);
        }

        /// <summary>
        ///     Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Indicates which Property has raised the event.</param>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public class TsConnectorAccessOutput : System.ComponentModel.INotifyPropertyChanged {


        [Newtonsoft.Json.JsonProperty("Token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Token {
            get {
                return _token;
            }
            set {
                if (_token != value) {
                    _token = value;
                    RaisePropertyChanged();
                }
            }
        }

        private string _token;

        [Newtonsoft.Json.JsonProperty("TagReadPointer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? TagReadPointer {
            get {
                return _tagReadPointer;
            }
            set {
                if (_tagReadPointer != value) {
                    _tagReadPointer = value;
                    RaisePropertyChanged();
                }
            }
        }

        private long? _tagReadPointer;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;



        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TsConnectorAccessOutput FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TsConnectorAccessOutput>(data);
        }

        /// <summary>
        ///     Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Indicates which Property has raised the event.</param>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "10.6.6324.28497")]
    public class SwaggerException : System.Exception
    {
        public string StatusCode { get; private set; }

        public string Response { get; private set; }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> Headers { get; private set; }

        public SwaggerException(string message, string statusCode, string response, System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> headers, System.Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        public override string ToString()
        {
            return string.Format("HTTP Response: \n\n{0}\n\n{1}", Response, base.ToString());
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "10.6.6324.28497")]
    public class SwaggerException<TResult> : SwaggerException
    {
        public TResult Result { get; private set; }

        public SwaggerException(string message, string statusCode, string response, System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> headers, TResult result, System.Exception innerException)
            : base(message, statusCode, response, headers, innerException)
        {
            Result = result;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public enum DeviceInfoTsModelType
    {

        _1 = 1,

        _2 = 2,

        _10 = 10,

        _50 = 50,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public enum SyncRequestEntryType
    {

        _1 = 1,

        _2 = 2,

        _10 = 10,

        _50 = 50,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "8.33.6323.36213")]
    public enum StatusItemStatusType
    {

        _0 = 0,

        _1 = 1,

        _2 = 2,

        _50 = 50,

        _51 = 51,

    }

}
