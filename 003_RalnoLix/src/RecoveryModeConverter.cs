/*
 * Offers three recovery mode names as standard values for a string property, so a property editor
 * can show them in a drop-down list.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;


namespace RalnoLix
{
   internal class RecoveryModeConverter : StringConverter
   {
      static TypeConverter.StandardValuesCollection defaultRecoveryMode = new TypeConverter.StandardValuesCollection(new string[] {"Bulk_Logged","Full", "Simple"});
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
         return true;
      }

      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
         // Not exclusive, so text outside the three names is still accepted.
         return false;
      }

      public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         return defaultRecoveryMode;
      }
   }

}
