namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class SyncRequestEntry : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Nullable<System.Guid> _uniqueId;
        private string _name;
        private System.Nullable<SyncRequestEntryType> _type;
        private System.Collections.Generic.Dictionary<string, string> _payload;
    
        [Newtonsoft.Json.JsonPropertyAttribute("UniqueId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.Guid> UniqueId { 
            get {
                return _uniqueId;
            }
            set {
                if (_uniqueId != value) {
                    _uniqueId = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { 
            get {
                return _name;
            }
            set {
                if (_name != value) {
                    _name = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Type", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<SyncRequestEntryType> Type { 
            get {
                return _type;
            }
            set {
                if (_type != value) {
                    _type = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Payload", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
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
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static SyncRequestEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SyncRequestEntry>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
