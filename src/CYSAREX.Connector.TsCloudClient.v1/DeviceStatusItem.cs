namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class DeviceStatusItem : System.ComponentModel.INotifyPropertyChanged
    {
        private DeviceInfoTsModel _deviceInfo;
        private StatusResumeTsModel _deviceStatus;
        private string _timingPoint;
        private System.Nullable<bool> _isDisconnected;
        private System.Nullable<System.DateTime> _lastSyncResolved;
    
        [Newtonsoft.Json.JsonPropertyAttribute("DeviceInfo", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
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
    
        [Newtonsoft.Json.JsonPropertyAttribute("DeviceStatus", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public StatusResumeTsModel DeviceStatus { 
            get {
                return _deviceStatus;
            }
            set {
                if (_deviceStatus != value) {
                    _deviceStatus = value;
                    RaisePropertyChanged();
                }
            }
        }
    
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
    
        [Newtonsoft.Json.JsonPropertyAttribute("IsDisconnected", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<bool> IsDisconnected { 
            get {
                return _isDisconnected;
            }
            set {
                if (_isDisconnected != value) {
                    _isDisconnected = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("LastSyncResolved", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> LastSyncResolved { 
            get {
                return _lastSyncResolved;
            }
            set {
                if (_lastSyncResolved != value) {
                    _lastSyncResolved = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static DeviceStatusItem FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceStatusItem>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
