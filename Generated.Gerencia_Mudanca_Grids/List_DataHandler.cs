/*
 * Declares five plain data records, each paired with a handler class that reports the record's
 * type and builds new instances or empty arrays of it. The records are Analise_Riscos,
 * Procedimentos_e_Manuais, Plano_Comunicacao, Plano_Capacitacao, Testes_Funcionais and
 * Testes_Desempenho, which makes six record/handler pairs in all. Each record holds only private
 * fields behind get/set properties and repeats the same reflection-based ToString. The properties
 * marked IncludeInToString are what ToString prints. Each handler ties itself to its record
 * through DataType, and CreateNew uses that type, so a handler and its record must stay matched.
 */
namespace Generated.Gerencia_Mudanca_Grids {
	using System;
	using LogicBase.Core.Data;
	using Attributes=LogicBase.Framework;
	#region Generated Code
	#pragma warning disable


	
	/// <summary>
	/// Because the class is Serializable, serialization works on the private fields, so renaming a
	/// field such as _titulo changes what is serialized even though the public property names stay
	/// the same.
	/// </summary>
	[Serializable()]
	[Attributes::CustomToString()]
	public class Analise_Riscos {

		private string _titulo;

		private string _descricao;

		private string _plano_Atenuante;

		private string _plano_Contingencia;
	
		#region Class Gerated Code	
		
			/// <summary>
			/// Builds a "Type: &lt;name&gt;" header and then adds one "Name: value" line for each
			/// public property carrying IncludeInToString. For example, with Titulo set to "Atraso"
			/// and the rest null, the result is "Type: Analise_Riscos", then "Titulo: Atraso", and
			/// then "Descricao: " and the other properties with nothing after the colon.
			/// </summary>
			public override string ToString() {
			Type myType = this.GetType();
			// this.GetType() gives the runtime type, and the true argument also searches base
			// classes, so a subclass is checked through its own attribute chain rather than this
			// class's.
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					// GetProperties returns properties in no guaranteed order, so the line order
					// of the output should not be relied on.
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							// The null index argument fits these non-indexed properties.
							// Concatenating a null value yields an empty string, so an unset
							// property still prints its name.
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					// Used only when CustomToString is not found, and it returns the full type
					// name that object.ToString gives.
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Titulo {
			get {
				return _titulo;
			}
			set {
				_titulo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Descricao {
			get {
				return _descricao;
			}
			set {
				_descricao = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Plano_Atenuante {
			get {
				return _plano_Atenuante;
			}
			set {
				_plano_Atenuante = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Plano_Contingencia {
			get {
				return _plano_Contingencia;
			}
			set {
				_plano_Contingencia = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Analise_Riscos. Its other members all go through DataType, so changing that one
	/// getter moves the whole handler to a different record type.
	/// </summary>
	public class Analise_RiscosDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Analise_Riscos);
			}
		}

		/// <summary>
		/// When array is true, the result is a zero-length array of DataType, for example
		/// Analise_Riscos[0], not null. Otherwise the record is built through its implicit
		/// parameterless constructor, which leaves every field at its default.
		/// </summary>
		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				return Activator.CreateInstance(DataType);
			}

		}

		/// <summary>
		/// Returns false whatever type is passed, so this handler never reports any source type as
		/// convertible.
		/// </summary>
		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
	/// <summary>
	/// Record with three string properties, each null until set. It uses the same ToString pattern
	/// as Analise_Riscos.
	/// </summary>
	[Serializable()]
	[Attributes::CustomToString()]
	public class Procedimentos_e_Manuais {

		private string _manual_Usuario;

		private string _manual_Instalacao;

		private string _help_Online;
	
		#region Class Gerated Code	
		
			/// <summary>
			/// Same reflection walk as Analise_Riscos.ToString, applied here to the three manual
			/// and help properties.
			/// </summary>
			public override string ToString() {
			Type myType = this.GetType();
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Manual_Usuario {
			get {
				return _manual_Usuario;
			}
			set {
				_manual_Usuario = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Manual_Instalacao {
			get {
				return _manual_Instalacao;
			}
			set {
				_manual_Instalacao = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Help_Online {
			get {
				return _help_Online;
			}
			set {
				_help_Online = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Procedimentos_e_Manuais, with the same CreateNew and CanConvertFrom behaviour as
	/// the Analise_Riscos handler.
	/// </summary>
	public class Procedimentos_e_ManuaisDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Procedimentos_e_Manuais);
			}
		}

		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				return Activator.CreateInstance(DataType);
			}

		}

		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
	/// <summary>
	/// Unlike the other records, this one has a non-string member: Periodo is a TimeSpan.
	/// </summary>
	[Serializable()]
	[Attributes::CustomToString()]
	public class Plano_Comunicacao {

		private string _objetivo;

		private string _publico_Alvo;

		private string _formato;

		/// <summary>
		/// A TimeSpan cannot be null, so a new record holds TimeSpan.Zero here.
		/// </summary>
		private TimeSpan _periodo;

		private string _mensagem;
	
		#region Class Gerated Code	
		
			public override string ToString() {
			Type myType = this.GetType();
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							// Periodo is formatted with TimeSpan's default format, so one day and
							// two and a half hours prints as "Periodo: 1.02:30:00", and an unset
							// value prints "00:00:00".
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Objetivo {
			get {
				return _objetivo;
			}
			set {
				_objetivo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Publico_Alvo {
			get {
				return _publico_Alvo;
			}
			set {
				_publico_Alvo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Formato {
			get {
				return _formato;
			}
			set {
				_formato = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public TimeSpan Periodo {
			get {
				return _periodo;
			}
			set {
				_periodo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Mensagem {
			get {
				return _mensagem;
			}
			set {
				_mensagem = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Plano_Comunicacao. It has the same shape as the other handlers and differs only
	/// in the type returned by DataType.
	/// </summary>
	public class Plano_ComunicacaoDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Plano_Comunicacao);
			}
		}

		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				// The new instance has null strings and a zero Periodo.
				return Activator.CreateInstance(DataType);
			}

		}

		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
	/// <summary>
	/// Here Periodo is a free-text string, unlike Plano_Comunicacao.Periodo, which is a TimeSpan,
	/// so values cannot be copied directly between the two.
	/// </summary>
	[Serializable()]
	[Attributes::CustomToString()]
	public class Plano_Capacitacao {

		private string _formato;

		private string _conteudo;

		private string _periodo;

		private string _local;
	
		#region Class Gerated Code	
		
			public override string ToString() {
			Type myType = this.GetType();
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							// Every property of this record is a string, so each line shows either
							// the text or nothing after the colon.
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Formato {
			get {
				return _formato;
			}
			set {
				_formato = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Conteudo {
			get {
				return _conteudo;
			}
			set {
				_conteudo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Periodo {
			get {
				return _periodo;
			}
			set {
				_periodo = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Local {
			get {
				return _local;
			}
			set {
				_local = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Plano_Capacitacao.
	/// </summary>
	public class Plano_CapacitacaoDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Plano_Capacitacao);
			}
		}

		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				// The new instance has all four string fields set to null.
				return Activator.CreateInstance(DataType);
			}

		}

		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
	[Serializable()]
	[Attributes::CustomToString()]
	public class Testes_Funcionais {

		private string _responsavel;

		private string _descricao;

		private string _backup_Falha;

		/// <summary>
		/// Nullable bool with three states: null for no result recorded, true, and false.
		/// </summary>
		private System.Nullable<bool> _resultado_Ok;
	
		#region Class Gerated Code	
		
			public override string ToString() {
			Type myType = this.GetType();
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							// A null Resultado_Ok prints as "Resultado_Ok: " with an empty value,
							// while set values print as "True" or "False".
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Responsavel {
			get {
				return _responsavel;
			}
			set {
				_responsavel = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Descricao {
			get {
				return _descricao;
			}
			set {
				_descricao = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Backup_Falha {
			get {
				return _backup_Falha;
			}
			set {
				_backup_Falha = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public System.Nullable<bool> Resultado_Ok {
			get {
				return _resultado_Ok;
			}
			set {
				_resultado_Ok = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Testes_Funcionais.
	/// </summary>
	public class Testes_FuncionaisDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Testes_Funcionais);
			}
		}

		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				// A fresh record starts with Resultado_Ok null, not false.
				return Activator.CreateInstance(DataType);
			}

		}

		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
	[Serializable()]
	[Attributes::CustomToString()]
	public class Testes_Desempenho {

		private string _responsavel;

		private string _descricao;

		private string _backup_Falha;

		/// <summary>
		/// Plain bool, unlike Testes_Funcionais: a new record reads false, and there is no separate
		/// state for a result that has not been recorded.
		/// </summary>
		private bool _resultado_Ok;
	
		#region Class Gerated Code	
		
			public override string ToString() {
			Type myType = this.GetType();
			if (myType.GetCustomAttributes(typeof(Attributes::CustomToStringAttribute), true).Length > 0) {
					string result =  "Type: " + myType.Name;
					foreach (System.Reflection.PropertyInfo info in myType.GetProperties()) {
						if  (info.GetCustomAttributes(typeof(Attributes::IncludeInToStringAttribute), true).Length > 0) {
							// Resultado_Ok always prints "True" or "False" here, never an empty
							// value.
							result = result + Environment.NewLine + info.Name + ": " + info.GetValue(this, null);
						}
					}
					return result;
				}  else {
					return base.ToString();
				}
			}
	
			
		#endregion
		
		#region Methods Generated Code
		#endregion
		
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Responsavel {
			get {
				return _responsavel;
			}
			set {
				_responsavel = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Descricao {
			get {
				return _descricao;
			}
			set {
				_descricao = value;
			}
		}
		#endregion
		#region Properties Generated Code
		[Attributes::IncludeInToString()]
		public string Backup_Falha {
			get {
				return _backup_Falha;
			}
			set {
				_backup_Falha = value;
			}
		}
		#endregion
		#region Properties Generated Code
		/// <summary>
		/// Has the same name as Testes_Funcionais.Resultado_Ok but a different type (bool, not
		/// bool?), so code shared between the two records has to handle the null case for only one
		/// of them.
		/// </summary>
		[Attributes::IncludeInToString()]
		public bool Resultado_Ok {
			get {
				return _resultado_Ok;
			}
			set {
				_resultado_Ok = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Handler for Testes_Desempenho, which completes the set of six record/handler pairs.
	/// </summary>
	public class Testes_DesempenhoDataHandler : AbstractDataHandler, IMultipleValueDataHandler {
		
		#region Class Generated Code
		public override Type DataType { 
			get {
				return typeof(Testes_Desempenho);
			}
		}

		public override object CreateNew(bool array) {
			if (array) {
				 return Array.CreateInstance(DataType, 0);
			}
			else {
				// A new record has null strings and Resultado_Ok set to false.
				return Activator.CreateInstance(DataType);
			}

		}

		/// <summary>
		/// Like every handler here, it returns false for any type.
		/// </summary>
		protected override bool CanConvertFrom(Type t) {
			return false;
		}
		#endregion

	}
}
	#pragma warning restore
	#endregion
