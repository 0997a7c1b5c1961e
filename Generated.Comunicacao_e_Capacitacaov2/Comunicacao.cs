/*
 * Models one communication entry with four text values and a start and end date, plus a handler
 * that reports this type and creates a blank instance or an empty array of it. The class is tagged
 * CustomToStringAttribute and each property IncludeInToStringAttribute, so ToString builds a
 * multi-line text by reflection: a "Type: Comunicacao" header followed by one "Name: value" line
 * per tagged public property.
 */
using System;
using System.Reflection;
using LogicBase.Framework;
using LogicBase.Core;
using LogicBase.Core.Data;
namespace Generated.Comunicacao_e_Capacitacaov2 {
  [System.SerializableAttribute()]
  [CustomToString()]
  public class Comunicacao {
    
    private System.String _objetivo;
    private System.String _publico;
    private System.String _formato;
    private System.String _mensagem;
    private System.DateTime _inicio_Periodo;
    private System.DateTime _termino_Periodo;
    public override System.String ToString() {
			Type t = this.GetType();
			// Use reflection to see if a custom ToString() is requested.
			object[] attribs = t.GetCustomAttributes(typeof(CustomToStringAttribute), true);
			// The attribute check runs on every call; since this class carries the attribute, the
			// base text is not reached for it.
			if ((attribs != null) && (attribs.Length > 0)) {
				String toReturn;
				toReturn = "Type: " + t.Name;

				PropertyInfo[] infos = t.GetProperties();
				for (int i = 0; i < infos.Length; i++) {
					PropertyInfo info = infos[i];
					// Properties without the tag are skipped, so a newly added property appears
					// only if it also carries IncludeInToStringAttribute.
					attribs = info.GetCustomAttributes(typeof(IncludeInToStringAttribute), true);
					if ((attribs != null) && (attribs.Length > 0)) {
						// Each value is read through its getter with no index arguments;
						// concatenation turns a null value into empty text.
						toReturn = toReturn + System.Environment.NewLine + info.Name + ": " + info.GetValue(this,null);
					}
				}
				return toReturn;
			}
			return base.ToString();
		}
        [IncludeInToString()]
    	public string Objetivo {
    	  get {
    	    return _objetivo;
    	  }
    	  set {
    	    _objetivo = value;
    	  }
    	}
        [IncludeInToString()]
    	public string Publico {
    	  get {
    	    return _publico;
    	  }
    	  set {
    	    _publico = value;
    	  }
    	}
        [IncludeInToString()]
    	public string Formato {
    	  get {
    	    return _formato;
    	  }
    	  set {
    	    _formato = value;
    	  }
    	}
        [IncludeInToString()]
    	public string Mensagem {
    	  get {
    	    return _mensagem;
    	  }
    	  set {
    	    _mensagem = value;
    	  }
    	}
        [IncludeInToString()]
    	public DateTime Inicio_Periodo {
    	  get {
    	    return _inicio_Periodo;
    	  }
    	  set {
    	    _inicio_Periodo = value;
    	  }
    	}
        [IncludeInToString()]
    	public DateTime Termino_Periodo {
    	  get {
    	    return _termino_Periodo;
    	  }
    	  set {
    	    _termino_Periodo = value;
    	  }
    	}
  }

public class ComunicacaoDataHandler : AbstractDataHandler, IMultipleValueDataHandler
{
  public override Type DataType {
  get {
    return typeof(Comunicacao);
  }}
  public override object CreateNew(bool array)
  {
    if (array) {
      // The zero length gives callers an empty Comunicacao[] rather than null.
      return System.Array.CreateInstance(this.DataType, 0);
	  }
      // Activator uses the implicit public parameterless constructor, so all strings start null
      // and both dates at DateTime.MinValue.
      return System.Activator.CreateInstance(this.DataType);
  }
  protected override bool CanConvertFrom(Type t)
  {
    // False for every type, so no value of another type is converted into a Comunicacao.
    return false;
  }
}
}
