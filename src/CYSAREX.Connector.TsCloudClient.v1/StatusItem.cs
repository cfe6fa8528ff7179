namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class StatusItem : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Nullable<StatusItemStatusType> _statusType;
        private string _statusValue;
    
        [Newtonsoft.Json.JsonPropertyAttribute("StatusType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<StatusItemStatusType> StatusType { 
            get {
                return _statusType;
            }
            set {
                if (_statusType != value) {
                    _statusType = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("StatusValue", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StatusValue { 
            get {
                return _statusValue;
            }
            set {
                if (_statusValue != value) {
                    _statusValue = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static StatusItem FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<StatusItem>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
