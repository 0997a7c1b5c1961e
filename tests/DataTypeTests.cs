/*
 * Checks the generated record types and their data handlers as the workflow engine uses them.
 * CreateRecord asks a handler for an empty typed list and then for one new record. AssertListing
 * then checks the record's ToString. The listing has a "Type:" line, then exactly one "Name:
 * value" line for each listed property, in any order. Unset strings list as empty, unset dates as
 * DateTime.MinValue, and the flags as the test shows per type.
 */
namespace Tests {
    using System;
    using Generated.Comite;
    using Generated.Comunicacao_e_Capacitacaov2;
    using Generated.Gerencia_Mudanca_Grids;
    using LogicBase.Core.Data;
    using Xunit;

    public class DataTypeTests {
        // As the engine does: an empty list, then a new record through the handler.
        private static T CreateRecord<T>(IDataHandler handler) {
            Array list = (Array)handler.CreateNew(true);
            // The list must be an array of exactly T, for example CAM[] for CAM, not object[].
            Assert.Equal(typeof(T[]), list.GetType());
            Assert.Empty(list);
            // IsType demands the exact type, not a subclass, and hands the record back already
            // typed.
            return Assert.IsType<T>(handler.CreateNew(false));
        }

        private static void AssertListing(object record, params string[] lines) {
            // Empty entries are kept, so a trailing newline would add an empty last line and fail
            // the count below.
            string[] listing = record.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Type: " + record.GetType().Name, listing[0]);
            // With the exact count, no property may be listed beyond those given; for CAM, four
            // properties make five lines. Contains checks each expected line as a whole element,
            // so order is free.
            Assert.Equal(lines.Length, listing.Length - 1);
            foreach (string line in lines) {
                Assert.Contains(line, listing);
            }
        }

        [Fact]
        public void ComiteRecordsListTheirFields() {
            CAM cam = CreateRecord<CAM>(new CAMDataHandler());
            cam.Nome = "Ana";
            cam.Email = "ana@example.com";
            // Properties that were never set list with nothing after the colon, as in "Area: ".
            AssertListing(cam, "Nome: Ana", "Area: ", "Email: ana@example.com", "Telefone: ");
            GAM gam = CreateRecord<GAM>(new GAMDataHandler());
            gam.Area = "TI";
            AssertListing(gam, "Nome: ", "Area: TI", "Email: ", "Telefone: ");
        }

        [Fact]
        public void ComunicacaoECapacitacaoRecordsListTheirDates() {
            DateTime inicio = new DateTime(2010, 4, 26);
            Comunicacao comunicacao = CreateRecord<Comunicacao>(new ComunicacaoDataHandler());
            comunicacao.Objetivo = "Informar";
            comunicacao.Inicio_Periodo = inicio;
            // Dates are expected through the same DateTime's own ToString, so the test holds under
            // any culture; the unset end date is DateTime.MinValue, the default of a DateTime.
            AssertListing(comunicacao, "Objetivo: Informar", "Publico: ", "Formato: ", "Mensagem: ",
                "Inicio_Periodo: " + inicio, "Termino_Periodo: " + DateTime.MinValue);
            Capacitacao capacitacao = CreateRecord<Capacitacao>(new CapacitacaoDataHandler());
            capacitacao.Local = "Sala 1";
            capacitacao.Termino_Periodo = inicio;
            AssertListing(capacitacao, "Participantes: ", "Formato: ", "Conteudo: ", "Local: Sala 1",
                "Inicio_Periodo: " + DateTime.MinValue, "Termino_Periodo: " + inicio);
        }

        [Fact]
        public void GerenciaMudancaGridsListTheirFields() {
            Analise_Riscos riscos = CreateRecord<Analise_Riscos>(new Analise_RiscosDataHandler());
            riscos.Titulo = "Queda";
            AssertListing(riscos, "Titulo: Queda", "Descricao: ", "Plano_Atenuante: ", "Plano_Contingencia: ");
            Procedimentos_e_Manuais manuais = CreateRecord<Procedimentos_e_Manuais>(new Procedimentos_e_ManuaisDataHandler());
            manuais.Help_Online = "wiki";
            AssertListing(manuais, "Manual_Usuario: ", "Manual_Instalacao: ", "Help_Online: wiki");
            Plano_Comunicacao comunicacao = CreateRecord<Plano_Comunicacao>(new Plano_ComunicacaoDataHandler());
            comunicacao.Periodo = TimeSpan.FromDays(30);
            // A TimeSpan of 30 days prints as days.hours:minutes:seconds, here "30.00:00:00".
            AssertListing(comunicacao, "Objetivo: ", "Publico_Alvo: ", "Formato: ", "Periodo: 30.00:00:00", "Mensagem: ");
            Plano_Capacitacao capacitacao = CreateRecord<Plano_Capacitacao>(new Plano_CapacitacaoDataHandler());
            // Here Periodo takes a string, unlike the TimeSpan Periodo of Plano_Comunicacao.
            capacitacao.Periodo = "Maio";
            AssertListing(capacitacao, "Formato: ", "Conteudo: ", "Periodo: Maio", "Local: ");
            Testes_Funcionais funcionais = CreateRecord<Testes_Funcionais>(new Testes_FuncionaisDataHandler());
            // An unset Resultado_Ok lists with nothing after the colon here, while
            // Testes_Desempenho lists "False", so the two types do not print the flag the same
            // way.
            AssertListing(funcionais, "Responsavel: ", "Descricao: ", "Backup_Falha: ", "Resultado_Ok: ");
            funcionais.Resultado_Ok = true;
            // Contains here searches the whole ToString text, not single lines.
            Assert.Contains("Resultado_Ok: True", funcionais.ToString());
            Testes_Desempenho desempenho = CreateRecord<Testes_Desempenho>(new Testes_DesempenhoDataHandler());
            AssertListing(desempenho, "Responsavel: ", "Descricao: ", "Backup_Falha: ", "Resultado_Ok: False");
        }
    }
}
