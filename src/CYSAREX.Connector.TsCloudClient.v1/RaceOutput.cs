namespace CYSAREX.Connector.TsCloudClient.v1 {
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "8.33.6323.36213")]
    public class RaceOutput : System.ComponentModel.INotifyPropertyChanged
    {
        private string _idRace;
        private string _name;
        private System.Nullable<System.DateTime> _date;
        private System.Nullable<int> _numAtletas;
    
        [Newtonsoft.Json.JsonPropertyAttribute("IdRace", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IdRace { 
            get {
                return _idRace;
            }
            set {
                if (_idRace != value) {
                    _idRace = value;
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
    
        [Newtonsoft.Json.JsonPropertyAttribute("Date", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> Date { 
            get {
                return _date;
            }
            set {
                if (_date != value) {
                    _date = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        [Newtonsoft.Json.JsonPropertyAttribute("NumAtletas", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> NumAtletas { 
            get {
                return _numAtletas;
            }
            set {
                if (_numAtletas != value) {
                    _numAtletas = value;
                    RaisePropertyChanged();
                }
            }
        }
    
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        public string ToJson() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    
        public static RaceOutput FromJson(string data) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RaceOutput>(data);
        }
    
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
