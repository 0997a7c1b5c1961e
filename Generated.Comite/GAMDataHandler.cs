/*
 * Reports GAM as its data type and creates values of it. A request with array true returns a
 * zero-length GAM array. Otherwise it returns a fresh GAM built with its parameterless
 * constructor.
 */
using System;
using LogicBase.Core.Data;

namespace Generated.Comite {
   public class GAMDataHandler : AbstractDataHandler, IDataHandler, IMultipleValueDataHandler {
      public override Type DataType {
         get {
            return typeof(GAM);
         }
      }

      #region Implementation of IDataHandler
      
      public override object CreateNew(bool array) {
         if(array) {
            return Array.CreateInstance(DataType, 0);
         } else {
            return Activator.CreateInstance(DataType);
         }
      }
      
      /// <summary>
      /// No source type is accepted for conversion.
      /// </summary>
      protected override bool CanConvertFrom(Type t) {
         return false;
      }
      
      #endregion
   }
}
