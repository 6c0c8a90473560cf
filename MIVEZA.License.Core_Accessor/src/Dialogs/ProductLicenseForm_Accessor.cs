namespace MIVEZA.License.Core.Dialogs
{
    using VALVINOR.TechnologyGuarding.Interfaces.Results;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// MIVEZA.License.Core.Dialogs.ProductLicenseForm Accessor
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Dialogs.ProductLicenseForm")]
    public class ProductLicenseForm_Accessor : BaseShadow
    {
        
        #region Fields
        /// <summary>
        /// Used both for static calls and for building PrivateObject wrappers around form
        /// instances.
        /// </summary>
        protected static PrivateType m_privateType; 
        #endregion
        
        #region Constructors
        /// <summary>
        /// Resolves the form type on first use of the accessor. Loading the type does not create a
        /// form or any window handle.
        /// </summary>
        static ProductLicenseForm_Accessor()
        {
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Dialogs.ProductLicenseForm");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductLicenseForm_Accessor"/> class.
        /// </summary>
        public ProductLicenseForm_Accessor(PrivateObject  target) : 
                base(target)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the underlying type of the shadow class
        /// </summary>
        public static PrivateType ShadowedType
        {
            get
            {
                // Exposes the PrivateType so tests can reach static members that have no wrapper
                // here.
                return m_privateType;
            }
        }

        /// <summary>
        /// Gets or sets the LicenseDialogResult.
        /// </summary>
        /// <value>
        /// The license dialog result.
        /// </value>
        [ShadowingAttribute("LicenseDialogResult")]
        public VALVINOR.TechnologyGuarding.Interfaces.Results.ILicenseDialogResult LicenseDialogResult
        {
            // Goes through the compiled accessor method name, not the property, so the invoke
            // reaches a private or internal getter.
            [ShadowingAttribute("get_LicenseDialogResult@0")]
            get
            {
                Type[] paramTypes = new Type[0];
                object[] paramValues = new object[0];
                // Instance call on the wrapped form, through m_privateObject. It throws if the
                // accessor was built without a target form.
                return (VALVINOR.TechnologyGuarding.Interfaces.Results.ILicenseDialogResult)m_privateObject.Invoke("get_LicenseDialogResult", paramTypes, paramValues);
            }
            // The setter is reached through its compiled accessor name, which lets a test inject a
            // result object before dialog logic runs.
            [ShadowingAttribute("set_LicenseDialogResult@1")]
            set
            {
                Type[] paramTypes = new Type[1];
                object[] paramValues = new object[1];
                // The parameter type must be the interface type ILicenseDialogResult, not a
                // concrete type, for the setter lookup to match.
                paramTypes[0] = typeof(VALVINOR.TechnologyGuarding.Interfaces.Results.ILicenseDialogResult);
                paramValues[0] = value;
                m_privateObject.Invoke("set_LicenseDialogResult", paramTypes, paramValues);
            }
        }

        /// <summary>
        /// Gets the _programmingInstance.
        /// This property accesses the private field _programmingInstance 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The _programming instance.
        /// </value>
        [ShadowingAttribute("_programmingInstance")]
        public Programming _programmingInstance
        {
            get
            {
                // This property is read-only: there is no setter, so tests can observe this field
                // but cannot replace it.
                return (Programming)m_privateObject.GetField("_programmingInstance");
            }
        }

        /// <summary>
        /// Gets or sets the components.
        /// This property accesses the private field components 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The components.
        /// </value>
        [ShadowingAttribute("components")]
        public System.ComponentModel.IContainer components
        {
            get
            {
                // This is the designer component container. Replacing it through the setter
                // changes which components the form's Dispose releases.
                return (System.ComponentModel.IContainer)m_privateObject.GetField("components");
            }
            set
            {
                // Writes the private field directly. No form logic runs as a result.
                m_privateObject.SetField("components", value);
            }
        }

        /// <summary>
        /// Gets or sets the btnOfflineRequestFile.
        /// This property accesses the private field btnOfflineRequestFile 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The btnOfflineRequestFile.
        /// </value>
        [ShadowingAttribute("btnOfflineRequestFile")]
        public System.Windows.Forms.Button btnOfflineRequestFile
        {
            get
            {
                // Getters read the private field directly, so the value may be null before
                // InitializeComponent has run on the target.
                return (System.Windows.Forms.Button)m_privateObject.GetField("btnOfflineRequestFile");
            }
            set
            {
                // Replacing a control here only swaps the field reference. Event handlers attached
                // by the form stay on the old control until RegisterEvents runs again.
                m_privateObject.SetField("btnOfflineRequestFile", value);
            }
        }

        /// <summary>
        /// Gets or sets the txtLicenseKey.
        /// This property accesses the private field txtLicenseKey 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The txtLicenseKey.
        /// </value>
        [ShadowingAttribute("txtLicenseKey")]
        public System.Windows.Forms.TextBox txtLicenseKey
        {
            get
            {
                // Tests can set Text on this control and then call LicenseKeyInputChanged or
                // ActivateLicenseClicked to drive the form's logic without showing the form.
                return (System.Windows.Forms.TextBox)m_privateObject.GetField("txtLicenseKey");
            }
            set
            {
                // A swapped text box is not added to the form's Controls collection by this
                // setter.
                m_privateObject.SetField("txtLicenseKey", value);
            }
        }

        /// <summary>
        /// Gets or sets the lblLicenseKey.
        /// This property accesses the private field lblLicenseKey 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The lblLicenseKey.
        /// </value>
        [ShadowingAttribute("lblLicenseKey")]
        public System.Windows.Forms.Label lblLicenseKey
        {
            get
            {
                // Read directly from the field; the form does no layout or refresh as a side
                // effect.
                return (System.Windows.Forms.Label)m_privateObject.GetField("lblLicenseKey");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("lblLicenseKey", value);
            }
        }

        /// <summary>
        /// Gets or sets the btnClose.
        /// This property accesses the private field btnClose 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The btnClose.
        /// </value>
        [ShadowingAttribute("btnClose")]
        public System.Windows.Forms.Button btnClose
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.Button)m_privateObject.GetField("btnClose");
            }
            set
            {
                // Direct field write, with no event rewiring.
                m_privateObject.SetField("btnClose", value);
            }
        }

        /// <summary>
        /// Gets or sets the btnActivate.
        /// This property accesses the private field btnActivate 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The btnActivate.
        /// </value>
        [ShadowingAttribute("btnActivate")]
        public System.Windows.Forms.Button btnActivate
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.Button)m_privateObject.GetField("btnActivate");
            }
            set
            {
                // Direct field write, with no event rewiring.
                m_privateObject.SetField("btnActivate", value);
            }
        }

        /// <summary>
        /// Gets or sets the groupBox2.
        /// This property accesses the private field groupBox2 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The groupBox2.
        /// </value>
        [ShadowingAttribute("groupBox2")]
        public System.Windows.Forms.GroupBox groupBox2
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.GroupBox)m_privateObject.GetField("groupBox2");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("groupBox2", value);
            }
        }

        /// <summary>
        /// Gets or sets the btnOfflineUpdateFile.
        /// This property accesses the private field btnOfflineUpdateFile 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The btnOfflineUpdateFile.
        /// </value>
        [ShadowingAttribute("btnOfflineUpdateFile")]
        public System.Windows.Forms.Button btnOfflineUpdateFile
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.Button)m_privateObject.GetField("btnOfflineUpdateFile");
            }
            set
            {
                // Direct field write, with no event rewiring.
                m_privateObject.SetField("btnOfflineUpdateFile", value);
            }
        }

        /// <summary>
        /// Gets or sets the groupBox1.
        /// This property accesses the private field groupBox1 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The groupBox1.
        /// </value>
        [ShadowingAttribute("groupBox1")]
        public System.Windows.Forms.GroupBox groupBox1
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.GroupBox)m_privateObject.GetField("groupBox1");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("groupBox1", value);
            }
        }

        /// <summary>
        /// Gets or sets the saveFileDialog.
        /// This property accesses the private field saveFileDialog 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The saveFileDialog.
        /// </value>
        [ShadowingAttribute("saveFileDialog")]
        public System.Windows.Forms.SaveFileDialog saveFileDialog
        {
            get
            {
                // Tests can replace the dialog through the setter before calling
                // CreateOfflineRequestFile, so the form uses the substitute in place of the
                // original dialog.
                return (System.Windows.Forms.SaveFileDialog)m_privateObject.GetField("saveFileDialog");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("saveFileDialog", value);
            }
        }

        /// <summary>
        /// Gets or sets the openFileDialog.
        /// This property accesses the private field openFileDialog 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The openFileDialog.
        /// </value>
        [ShadowingAttribute("openFileDialog")]
        public System.Windows.Forms.OpenFileDialog openFileDialog
        {
            get
            {
                // Tests can replace the dialog through the setter before calling
                // ActivateUpdateFile, so the form uses the substitute in place of the original
                // dialog.
                return (System.Windows.Forms.OpenFileDialog)m_privateObject.GetField("openFileDialog");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("openFileDialog", value);
            }
        }

        /// <summary>
        /// Gets or sets the richTextBox1.
        /// This property accesses the private field richTextBox1 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The richTextBox1.
        /// </value>
        [ShadowingAttribute("richTextBox1")]
        public System.Windows.Forms.RichTextBox richTextBox1
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.RichTextBox)m_privateObject.GetField("richTextBox1");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("richTextBox1", value);
            }
        }

        /// <summary>
        /// Gets or sets the errorProvider.
        /// This property accesses the private field errorProvider 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The errorProvider.
        /// </value>
        [ShadowingAttribute("errorProvider")]
        public System.Windows.Forms.ErrorProvider errorProvider
        {
            get
            {
                // Tests can read the error text this provider holds for a control after an input
                // handler has run.
                return (System.Windows.Forms.ErrorProvider)m_privateObject.GetField("errorProvider");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("errorProvider", value);
            }
        }

        /// <summary>
        /// Gets or sets the lblLicenseKeyHint.
        /// This property accesses the private field lblLicenseKeyHint 
        /// by using the PrivateObject type.
        /// </summary>
        /// <value>
        /// The lblLicenseKeyHint.
        /// </value>
        [ShadowingAttribute("lblLicenseKeyHint")]
        public System.Windows.Forms.Label lblLicenseKeyHint
        {
            get
            {
                // Direct field read.
                return (System.Windows.Forms.Label)m_privateObject.GetField("lblLicenseKeyHint");
            }
            set
            {
                // Direct field write.
                m_privateObject.SetField("lblLicenseKeyHint", value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches to an existing instance of type MIVEZA.License.Core.Dialogs.ProductLicenseForm and returns the attached object.
        /// This method should be used on types that have fields of this type marked with the ShadowAttribute.
        /// </summary>
        /// <param name="target">Instance of the original type to attach to</param>
        /// <returns>An accessor class that can be used to access private members of the original type</returns>
        public static ProductLicenseForm_Accessor AttachShadow(object target)
        {
            // The target must be a ProductLicenseForm instance; member lookups resolve against the
            // shadowed type.
            return new ProductLicenseForm_Accessor( new PrivateObject(target, m_privateType));
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.ShowErrorMessageToUser
        /// </summary>
        [ShadowingAttribute("ShowErrorMessageToUser@1")]
        public static void ShowErrorMessageToUser(MIVEZA.License.Core.Results.Result result)
        {
             // This is a static call, so no form instance is needed. Any user-visible output comes
             // from the target method itself.
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             paramTypes[0] = typeof(MIVEZA.License.Core.Results.Result);
             paramValues[0] = result;
             // The Result is passed without change, so a null result reaches the target as null.
             m_privateType.InvokeStatic("ShowErrorMessageToUser", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.ActivateLicenseClicked
        /// </summary>
        [ShadowingAttribute("ActivateLicenseClicked@2")]
        public void ActivateLicenseClicked(object sender, EventArgs e)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(EventArgs);
             // If the sender is itself an accessor, it is swapped for the real object it wraps.
             // The form's handler then sees the real control and not the shadow wrapper.
             BaseShadow senderShadow = sender as BaseShadow;
             // Any other sender, including null, is passed through as given.
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = e;
             // Runs the click handler synchronously on the calling thread. No message loop or
             // visible form is needed for the call to be made.
             m_privateObject.Invoke("ActivateLicenseClicked", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.ActivateUpdateFile
        /// </summary>
        [ShadowingAttribute("ActivateUpdateFile@0")]
        public void ActivateUpdateFile()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // Takes no arguments and reads its inputs from the form's own fields, such as
             // openFileDialog. Those fields must be set up before this call.
             m_privateObject.Invoke("ActivateUpdateFile", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.DisableOfflineLicenseInputs
        /// </summary>
        [ShadowingAttribute("DisableOfflineLicenseInputs@0")]
        public void DisableOfflineLicenseInputs()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // Changes control state on the wrapped form only; the target reads and writes its own
             // fields.
             m_privateObject.Invoke("DisableOfflineLicenseInputs", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.CreateOfflineRequestFile
        /// </summary>
        [ShadowingAttribute("CreateOfflineRequestFile@0")]
        public void CreateOfflineRequestFile()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // Reads its inputs from the form's own fields, such as saveFileDialog. Those fields
             // must be set up before this call.
             m_privateObject.Invoke("CreateOfflineRequestFile", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.LicenseKeyInputChanged
        /// </summary>
        [ShadowingAttribute("LicenseKeyInputChanged@2")]
        public void LicenseKeyInputChanged(object sender, EventArgs e)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(EventArgs);
             // Unwraps an accessor sender, the same way as in ActivateLicenseClicked.
             BaseShadow senderShadow = sender as BaseShadow;
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = e;
             // This is the same handler the text box raises on input. Calling it directly lets a
             // test check validation after setting txtLicenseKey.Text.
             m_privateObject.Invoke("LicenseKeyInputChanged", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.OfflineRequestFileClicked
        /// </summary>
        [ShadowingAttribute("OfflineRequestFileClicked@2")]
        public void OfflineRequestFileClicked(object sender, EventArgs e)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(EventArgs);
             BaseShadow senderShadow = sender as BaseShadow;
             // Unwraps an accessor sender before the call.
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = e;
             m_privateObject.Invoke("OfflineRequestFileClicked", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.OfflineUpdateFileClicked
        /// </summary>
        [ShadowingAttribute("OfflineUpdateFileClicked@2")]
        public void OfflineUpdateFileClicked(object sender, EventArgs e)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(EventArgs);
             BaseShadow senderShadow = sender as BaseShadow;
             // Unwraps an accessor sender before the call.
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = e;
             m_privateObject.Invoke("OfflineUpdateFileClicked", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.RegisterEvents
        /// </summary>
        [ShadowingAttribute("RegisterEvents@0")]
        public void RegisterEvents()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // Invoking this more than once attaches handlers again, unless DeRegisterEvents runs
             // in between, so a handler may then fire more than once per event.
             m_privateObject.Invoke("RegisterEvents", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.DeRegisterEvents
        /// </summary>
        [ShadowingAttribute("DeRegisterEvents@0")]
        public void DeRegisterEvents()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // Pair this with RegisterEvents when swapping controls through the setters, so
             // handlers leave the old controls and attach to the new ones.
             m_privateObject.Invoke("DeRegisterEvents", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.UserInputIsOldSerialNumber
        /// </summary>
        [ShadowingAttribute("UserInputIsOldSerialNumber@0")]
        public System.Boolean UserInputIsOldSerialNumber()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             // The result depends on the current contents of the form's input fields, so set
             // txtLicenseKey before calling this.
             return (System.Boolean)m_privateObject.Invoke("UserInputIsOldSerialNumber", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.btnClose_Click
        /// </summary>
        [ShadowingAttribute("btnClose_Click@2")]
        public void btnClose_Click(object sender, EventArgs e)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(EventArgs);
             BaseShadow senderShadow = sender as BaseShadow;
             // Unwraps an accessor sender before the call.
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = e;
             m_privateObject.Invoke("btnClose_Click", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.OnLinkClicked
        /// </summary>
        [ShadowingAttribute("OnLinkClicked@2")]
        public void OnLinkClicked(object sender, LinkClickedEventArgs linkClickedEventArgs)
        {
             Type[] paramTypes = new Type[2];
             object[] paramValues = new object[2];
             paramTypes[0] = typeof(object);
             paramTypes[1] = typeof(LinkClickedEventArgs);
             BaseShadow senderShadow = sender as BaseShadow;
             // Unwraps an accessor sender; the link event args are passed unchanged.
             paramValues[0] = senderShadow != null ? senderShadow.Target : sender;
             paramValues[1] = linkClickedEventArgs;
             m_privateObject.Invoke("OnLinkClicked", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.Dispose
        /// </summary>
        [ShadowingAttribute("Dispose@1")]
        public override void Dispose(System.Boolean disposing)
        {
             // This overrides BaseShadow's Dispose(bool) and forwards it to the form's own
             // Dispose. Disposing the accessor therefore disposes the wrapped form and its
             // components.
             Type[] paramTypes = new Type[1];
             object[] paramValues = new object[1];
             paramTypes[0] = typeof(System.Boolean);
             paramValues[0] = disposing;
             m_privateObject.Invoke("Dispose", paramTypes, paramValues);
        }

        /// <summary>
        /// ProductLicenseForm_Accessor.InitializeComponent
        /// </summary>
        [ShadowingAttribute("InitializeComponent@0")]
        public void InitializeComponent()
        {
             Type[] paramTypes = new Type[0];
             object[] paramValues = new object[0];
             m_privateObject.Invoke("InitializeComponent", paramTypes, paramValues);
        }
        #endregion
    }
}
