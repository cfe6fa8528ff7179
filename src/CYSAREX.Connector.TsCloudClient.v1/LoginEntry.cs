namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class LoginEntry : System.ComponentModel.INotifyPropertyChanged
    {
        private string _email;
        private string _pass;
    
        [Newtonsoft.Json.JsonPropertyAttribute("Email", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Email { 
            get {
                return _email;
            }
            set {
                if (_email != value) {
                    _email = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("Pass", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Pass { 
            get {
                return _pass;
            }
            set {
                if (_pass != value) {
                    _pass = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static LoginEntry FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LoginEntry>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
