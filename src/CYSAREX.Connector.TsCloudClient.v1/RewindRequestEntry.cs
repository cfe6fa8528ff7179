namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class RewindRequestEntry : System.ComponentModel.INotifyPropertyChanged
    {
        private string _timingPoint;
        private System.Nullable<System.Guid> _deviceUniqueId;
        private string _deviceName;
        private System.Nullable<System.DateTime> _fromFilter;
        private System.Nullable<System.DateTime> _toFilter;
    
        [Newtonsoft.Json.JsonPropertyAttribute("TimingPoint", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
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
    
        [Newtonsoft.Json.JsonPropertyAttribute("DeviceUniqueId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.Guid> DeviceUniqueId { 
            get {
                return _deviceUniqueId;
            }
            set {
                if (_deviceUniqueId != value) {
                    _deviceUniqueId = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("DeviceName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceName { 
            get {
                return _deviceName;
            }
            set {
                if (_deviceName != value) {
                    _deviceName = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("FromFilter", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> FromFilter { 
            get {
                return _fromFilter;
            }
            set {
                if (_fromFilter != value) {
                    _fromFilter = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("ToFilter", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> ToFilter { 
            get {
                return _toFilter;
            }
            set {
                if (_toFilter != value) {
                    _toFilter = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static RewindRequestEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RewindRequestEntry>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
