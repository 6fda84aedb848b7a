namespace DotNet.OrderEntry.TDForm.Properties
{
    internal sealed partial class Settings
    {
        // Mono saves a value still at its default as empty; one assigned before the save keeps its text.
        protected override void OnSettingsSaving(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (System.Configuration.SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            base.OnSettingsSaving(sender, e);
        }
    }
}
