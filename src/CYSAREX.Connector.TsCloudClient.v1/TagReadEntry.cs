namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class TagReadEntry : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Nullable<long> _skip;
        private System.Nullable<long> _take;
    
        [Newtonsoft.Json.JsonPropertyAttribute("Skip", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<long> Skip { 
            get {
                return _skip;
            }
            set {
                if (_skip != value) {
                    _skip = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Take", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<long> Take { 
            get {
                return _take;
            }
            set {
                if (_take != value) {
                    _take = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static TagReadEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TagReadEntry>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
