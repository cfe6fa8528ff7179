namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class RacesEntry : System.ComponentModel.INotifyPropertyChanged
    {
        private string _enterprise;
    
        [Newtonsoft.Json.JsonPropertyAttribute("Enterprise", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Enterprise { 
            get {
                return _enterprise;
            }
            set {
                if (_enterprise != value) {
                    _enterprise = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static RacesEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RacesEntry>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
