/*
 * Holds one record of four text values and a start and end date, and pairs it with a handler that
 * reports this record type and builds a fresh instance or an empty array of it. ToString works by
 * reflection: when the class carries CustomToStringAttribute, it starts with "Type: " and the
 * class name, then adds a new line of "Name: value" for each public property marked
 * IncludeInToStringAttribute; otherwise it falls back to the base text.
 */
using System;
using System.Reflection;
using LogicBase.Framework;
using LogicBase.Core;
using LogicBase.Core.Data;
namespace Generated.Comunicacao_e_Capacitacaov2 {
  [System.SerializableAttribute()]
  [CustomToString()]
  public class Capacitacao {
    
    private System.String _participantes;
    private System.String _formato;
    private System.String _conteudo;
    private System.String _local;
    private System.DateTime _inicio_Periodo;
    private System.DateTime _termino_Periodo;
    public override System.String ToString() {
			Type t = this.GetType();
			// Use reflection to see if a custom ToString() is requested.
			object[] attribs = t.GetCustomAttributes(typeof(CustomToStringAttribute), true);
			// Inherited attributes count here, so a subclass keeps this format unless it overrides
			// ToString.
			if ((attribs != null) && (attribs.Length > 0)) {
				String toReturn;
				toReturn = "Type: " + t.Name;

				// Only public properties are returned, and reflection does not promise their
				// order, so the lines may not follow declaration order.
				PropertyInfo[] infos = t.GetProperties();
				for (int i = 0; i < infos.Length; i++) {
					PropertyInfo info = infos[i];
					attribs = info.GetCustomAttributes(typeof(IncludeInToStringAttribute), true);
					if ((attribs != null) && (attribs.Length > 0)) {
						// A null string adds nothing after the colon, and a DateTime is written
						// with current culture formatting, e.g. an unset Termino_Periodo shows
						// DateTime.MinValue.
						toReturn = toReturn + System.Environment.NewLine + info.Name + ": " + info.GetValue(this,null);
					}
				}
				return toReturn;
			}
			return base.ToString();
		}
        [IncludeInToString()]
    	public string Participantes {
    	  get {
    	    return _participantes;
    	  }
    	  set {
    	    _participantes = value;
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
    	public string Conteudo {
    	  get {
    	    return _conteudo;
    	  }
    	  set {
    	    _conteudo = value;
    	  }
    	}
        [IncludeInToString()]
    	public string Local {
    	  get {
    	    return _local;
    	  }
    	  set {
    	    _local = value;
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

public class CapacitacaoDataHandler : AbstractDataHandler, IMultipleValueDataHandler
{
  public override Type DataType {
  get {
    return typeof(Capacitacao);
  }}
  public override object CreateNew(bool array)
  {
    if (array) {
      // An array request yields a Capacitacao[] of length zero rather than null.
      return System.Array.CreateInstance(this.DataType, 0);
	  }
      return System.Activator.CreateInstance(this.DataType);
  }
  protected override bool CanConvertFrom(Type t)
  {
    // Conversion from any other type is refused.
    return false;
  }
}
}
