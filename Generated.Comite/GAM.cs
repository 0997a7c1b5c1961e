/*
 * Holds four string values (Nome, Area, Email, Telefone) in the same shape as CAM, with a
 * reflection-built text form. ToString starts with "Type: GAM" and adds one line per public
 * property carrying IncludeInToString. The default object text is used only when the
 * CustomToString attribute is absent from the type.
 */
using System;
using LogicBase.Framework;

namespace Generated.Comite {
   [Serializable]
   [LogicBase.Framework.CustomToStringAttribute]
   public class GAM {
      private string _nome;
      private string _area;
      private string _email;
      private string _telefone;
      public override string ToString() {
         Type t = GetType();
         // With inherit true, types derived from GAM also get the custom text.
         object[] attributeArray = t.GetCustomAttributes(typeof(CustomToStringAttribute), true);
         if(attributeArray.Length > 0) {
            // gerar
            string resultado = "Type: " + t.Name;
            System.Reflection.PropertyInfo[] propertyArray = t.GetProperties();
            for(int i = 0; i < propertyArray.Length; i++) {
               System.Reflection.PropertyInfo propertyInfo = propertyArray[i];
               if(propertyInfo.GetCustomAttributes(typeof(IncludeInToStringAttribute), true).Length > 0) {
                  // Each included property adds a line such as "Email: " followed by its value. A
                  // null value adds nothing after the colon.
                  resultado += Environment.NewLine + propertyInfo.Name + ": " + propertyInfo.GetValue(this, null);
               }
            }
            return resultado;
         }
         return base.ToString();
      }
      [IncludeInToString]
      public string Nome {
         get {
            return _nome;
         }
         set {
            _nome = value;
         }
      }
      [IncludeInToString]
      public string Area {
         get {
            return _area;
         }
         set {
            _area = value;
         }
      }
      [IncludeInToString]
      public string Email {
         get {
            return _email;
         }
         set {
            _email = value;
         }
      }
      [IncludeInToString]
      public string Telefone {
         get {
            return _telefone;
         }
         set {
            _telefone = value;
         }
      }
   }
}
