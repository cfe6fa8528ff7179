namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class RewindOutput : System.ComponentModel.INotifyPropertyChanged
    {
        private string _primaryUri;
        private string _secondaryUri;
        private string _query;
        private string _token;
    
        [Newtonsoft.Json.JsonPropertyAttribute("PrimaryUri", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PrimaryUri { 
            get {
                return _primaryUri;
            }
            set {
                if (_primaryUri != value) {
                    _primaryUri = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("SecondaryUri", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SecondaryUri { 
            get {
                return _secondaryUri;
            }
            set {
                if (_secondaryUri != value) {
                    _secondaryUri = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Query", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Query { 
            get {
                return _query;
            }
            set {
                if (_query != value) {
                    _query = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Token", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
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
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static RewindOutput FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RewindOutput>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
