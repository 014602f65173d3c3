/*
 * Holds one evaluation record (name, email, machine code, validation key, expiry date and two
 * flags) so it can be exchanged through DataContractSerializer and also through formatter-based
 * serialization. Each property setter stores a new value only when it differs from the current
 * one, then calls RaisePropertyChanged. That method reads the handler that the PropertyChanged
 * accessors maintain with a lock-free compare-and-swap loop. ExtensionData keeps XML elements this
 * contract does not know, so they are written back out when the object is serialized again.
 */
namespace Seldevik.LicensingService.EvaluationServiceClient {
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="EvaluationInfo", Namespace="http://schemas.datacontract.org/2004/07/License.Data.DB")]
    [global::System.SerializableAttribute()]
    public class EvaluationInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Excluded from formatter-based serialization, so unknown elements kept for data-contract
        /// round-tripping are not carried by that path.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets formatter-based deserialization succeed when the stream has no such
        /// field, leaving it at its default (null for the strings).
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;
        
        /// <summary>
        /// Nullable, so a record with no expiry is null rather than a placeholder date.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<System.DateTime> ExpireDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FirstNameField;
        
        /// <summary>
        /// Missing from a stream, this and the following flag default to false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsActivatedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsRegistedUserField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MachineCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ValidationKeyField;
        
        /// <summary>
        /// The backing delegate for PropertyChanged; it is null while nobody is subscribed.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        /// <summary>
        /// Hidden from designer property grids; it holds serializer data, not record content.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                // ReferenceEquals compares instances, not text. Assigning a different string
                // object with equal characters still raises the event, while assigning null over
                // null does not.
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> ExpireDate {
            get {
                return this.ExpireDateField;
            }
            set {
                // Nullable equality treats null as equal to null and compares the DateTime values
                // otherwise, so setting the same date twice raises the event only once.
                if ((this.ExpireDateField.Equals(value) != true)) {
                    this.ExpireDateField = value;
                    this.RaisePropertyChanged("ExpireDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName {
            get {
                return this.FirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FirstNameField, value) != true)) {
                    this.FirstNameField = value;
                    this.RaisePropertyChanged("FirstName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsActivated {
            get {
                return this.IsActivatedField;
            }
            set {
                // For example, setting true while already true changes nothing and raises no
                // event.
                if ((this.IsActivatedField.Equals(value) != true)) {
                    this.IsActivatedField = value;
                    this.RaisePropertyChanged("IsActivated");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRegistedUser {
            get {
                return this.IsRegistedUserField;
            }
            set {
                if ((this.IsRegistedUserField.Equals(value) != true)) {
                    this.IsRegistedUserField = value;
                    this.RaisePropertyChanged("IsRegistedUser");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LastName {
            get {
                return this.LastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LastNameField, value) != true)) {
                    this.LastNameField = value;
                    this.RaisePropertyChanged("LastName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MachineCode {
            get {
                return this.MachineCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.MachineCodeField, value) != true)) {
                    this.MachineCodeField = value;
                    this.RaisePropertyChanged("MachineCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValidationKey {
            get {
                return this.ValidationKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.ValidationKeyField, value) != true)) {
                    this.ValidationKeyField = value;
                    this.RaisePropertyChanged("ValidationKey");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            // The loop retries until no other thread has replaced the handler between the read and
            // the swap. If one has, CompareExchange returns that newer delegate, which differs
            // from original, and the combine is redone on it so no subscription is lost.
            add {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do {
                    original = current;
                    global::System.ComponentModel.PropertyChangedEventHandler combined = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(original, value)));
                    current = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, original);
                }
                while ((current != original));
            }
            remove {
                global::System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                global::System.ComponentModel.PropertyChangedEventHandler original;
                do {
                    original = current;
                    // Remove drops the last matching entry from the invocation list. If value was
                    // never subscribed, reduced equals original, the swap succeeds and nothing
                    // changes.
                    global::System.ComponentModel.PropertyChangedEventHandler reduced = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(original, value)));
                    current = global::System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, reduced, original);
                }
                while ((current != original));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the field first means a concurrent unsubscribe that sets it to null between
            // the check and the call cannot cause a null dereference.
            global::System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
            if ((handler != null)) {
                // Handlers run synchronously on the setter's thread after the field has been
                // updated, so reading the property inside a handler returns the new value.
                handler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
