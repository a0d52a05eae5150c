/*
 * Holds the program's per-user options (toggles, two numeric thresholds and one message text),
 * exposed through a single shared Settings instance and built on .NET's ApplicationSettingsBase.
 * Every property is user-scoped, so each user's values are kept in their own user configuration
 * store, and a value is only written there when Save is called on the instance. Until a user value
 * exists, each getter returns the attribute's default string, converted to the property's type.
 * Every getter and setter goes through the base class's string-keyed indexer, using a key equal to
 * the property name.
 */
namespace Combater2.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the new instance so that reads and writes from several threads go
        /// through one lock. All callers that use Default share this one object, so a change made
        /// anywhere is seen everywhere.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Kept public and parameterless because ApplicationSettingsBase builds its property list
        /// by reflecting over this type when an instance is created.
        /// </summary>
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        /// <summary>
        /// Returns the one shared, synchronized instance created when the class is first used; a
        /// Settings made with new would hold a separate in-memory copy.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The attributes drive persistence: UserScopedSetting lets the value be changed and saved
        /// per user, and DefaultSettingValue gives the text ("False") that is turned into bool
        /// false when no saved value exists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FilterMagicWords {
            get {
                // The unboxing cast needs the stored object to be exactly a bool; the settings
                // provider converts the saved text to the property's declared type, so this holds
                // as long as the indexer key matches this property's name.
                return ((bool)(this["FilterMagicWords"]));
            }
            set {
                // Assigning through the indexer only changes the in-memory value and raises the
                // base class's SettingChanging event; nothing reaches disk until Save is called.
                this["FilterMagicWords"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FilterYouCast {
            get {
                return ((bool)(this["FilterYouCast"]));
            }
            set {
                this["FilterYouCast"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FilterCompBurn {
            get {
                return ((bool)(this["FilterCompBurn"]));
            }
            set {
                this["FilterCompBurn"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowCompsLeft {
            get {
                return ((bool)(this["ShowCompsLeft"]));
            }
            set {
                this["ShowCompsLeft"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LowCompWarning {
            get {
                return ((bool)(this["LowCompWarning"]));
            }
            set {
                this["LowCompWarning"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSplitPeas {
            get {
                return ((bool)(this["AutoSplitPeas"]));
            }
            set {
                this["AutoSplitPeas"] = ((bool)(value));
            }
        }
        
        /// <summary>
        /// This toggle follows the same pattern as the ones above: a user-scoped bool that reads as
        /// false until the user sets and saves it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ZeroDamage {
            get {
                return ((bool)(this["ZeroDamage"]));
            }
            set {
                this["ZeroDamage"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SelfEvades {
            get {
                return ((bool)(this["SelfEvades"]));
            }
            set {
                this["SelfEvades"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Recalls {
            get {
                return ((bool)(this["Recalls"]));
            }
            set {
                this["Recalls"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Resists {
            get {
                return ((bool)(this["Resists"]));
            }
            set {
                this["Resists"] = ((bool)(value));
            }
        }
        
        /// <summary>
        /// Unlike the toggles, this is an int whose default text "10" is parsed to the number 10.
        /// Nothing here limits the range, so zero or negative values are stored just as they are
        /// given.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int SplitThreshold {
            get {
                // The cast is an unboxing to int, so the saved value must turn back into a whole
                // number. With no saved value, the default "10" gives 10.
                return ((int)(this["SplitThreshold"]));
            }
            set {
                this["SplitThreshold"] = ((int)(value));
            }
        }
        
        /// <summary>
        /// A second int threshold with the same default of 10. It is kept apart from
        /// SplitThreshold, so changing one leaves the other as it was.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int LowCompThreshold {
            get {
                return ((int)(this["LowCompThreshold"]));
            }
            set {
                this["LowCompThreshold"] = ((int)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AFK {
            get {
                return ((bool)(this["AFK"]));
            }
            set {
                this["AFK"] = ((bool)(value));
            }
        }
        
        /// <summary>
        /// This is the only string setting, and its default is the literal text shown in the
        /// attribute. A user can replace it with any text, an empty string included.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("I am currently AFK")]
        public string AFKMessage {
            get {
                // The cast to string is a reference cast, not an unboxing, so it does not throw if
                // the stored value is null.
                return ((string)(this["AFKMessage"]));
            }
            set {
                this["AFKMessage"] = ((string)(value));
            }
        }
        
        /// <summary>
        /// BotChat and the toggles after it share the toggle pattern: each reads as false until the
        /// user sets it and Save is called.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BotChat {
            get {
                return ((bool)(this["BotChat"]));
            }
            set {
                this["BotChat"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SpellExpired {
            get {
                return ((bool)(this["SpellExpired"]));
            }
            set {
                this["SpellExpired"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NewCompBurnMessage {
            get {
                return ((bool)(this["NewCompBurnMessage"]));
            }
            set {
                this["NewCompBurnMessage"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KillXP {
            get {
                return ((bool)(this["KillXP"]));
            }
            set {
                this["KillXP"] = ((bool)(value));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TradeBot {
            get {
                return ((bool)(this["TradeBot"]));
            }
            set {
                this["TradeBot"] = ((bool)(value));
            }
        }
        
        /// <summary>
        /// The last toggle works like all the others. Its indexer key must match the property name
        /// exactly, or the base class throws SettingsPropertyNotFoundException when the value is
        /// read or written.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool XPToLevel {
            get {
                return ((bool)(this["XPToLevel"]));
            }
            set {
                this["XPToLevel"] = ((bool)(value));
            }
        }
    }
}
