using System.ComponentModel;

namespace RalnoLix
{
   internal class CollationConverter : StringConverter
   {
      /// <summary>
      /// Pick list offered for the database collation property, in the order shown here.
      /// </summary>
      static TypeConverter.StandardValuesCollection defaultCollation = new TypeConverter.StandardValuesCollection(new string[] {"Latin1_General_CI_AI", "Latin1_General_CI_AS", "Latin1_General_CS_AS", "Latin1_General_BIN", "SQL_Latin1_General_CP1_CI_AI", "SQL_Latin1_General_CP1_CI_AS", "SQL_Latin1_General_CP1_CS_AS"});
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
         return true;
      }

      /// <summary>
      /// Returning false lets the user type a collation that is not in the list.
      /// </summary>
      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
         return false;
      }

      public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         return defaultCollation;
      }
   }

}
