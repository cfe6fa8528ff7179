/*
 * Holds the Portuguese interface texts as a table from dotted keys to display strings, offered
 * through the ILanguage contract in the same way as the English table, and with the same keys. The
 * Language property gives the table's fixed name, and GetLanguage builds the full table again on
 * each call. No state is kept, so the members can be called in any order. Keys are grouped by
 * their second segment into device notifications, errors, export enable and disable messages,
 * short literal labels, and dialog titles.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// Stateless, with no fields, so all instances behave the same and one can be reused. Its key
    /// set matches the English table key for key, so switching between the two languages does not
    /// leave any looked-up key missing. Each key here has a Portuguese value in place of the
    /// English one.
    /// </summary>
    public class Portuguese : Utils.Multilang.ILanguage
    {
        /// <summary>
        /// Fixed, read-only name, spelled without an accent mark and beginning with a capital
        /// letter. Any stored setting or comparison that picks this table by name must use exactly
        /// this spelling. Ordinal string equality treats "Portugues", "Português" and "portugues"
        /// as three different values.
        /// </summary>
        public string Language => "Portugues";

        /// <summary>
        /// Returns a newly built dictionary on each call, so callers may change their copy without
        /// affecting any later call, and each call pays the cost of inserting every entry again.
        /// Lookups use the default ordinal, case-sensitive comparer, so keys must match the
        /// lower-case dotted form exactly. A missing key makes the indexer throw
        /// KeyNotFoundException, while TryGetValue returns false. The values contain accented
        /// letters such as ã, ç and é, so this file must stay saved in an encoding the compiler
        /// reads correctly, or those letters change in the compiled strings. None of the values
        /// contains a formatting placeholder.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // The entries are assigned through the indexer, so a repeated key replaces the earlier
            // value and no exception is thrown. Three keys repeat below.
            // "tsconnector.title.update" is set twice with different texts, and only the second,
            // "Atualizar TSConnector", survives. "tsconnector.title.movepoint" and
            // "tsconnector.error.moveremotepoint" are each set twice with identical texts, so
            // overwriting them changes nothing. The dictionary therefore ends with three fewer
            // entries than there are assignment lines. Shared values under different keys, such as
            // the repeated stop-export confirmation, are allowed. Dictionary does not promise any
            // enumeration order, so texts must be fetched by key.
            return new Dictionary<string, string>()
            {
                ["tsconnector.notification.temperaturalector"] = "Excesso de temperatura no leitor do equipamento",
                ["tsconnector.notification.temperaturacpu"] = "Excesso de temperatura no equipamento",
                ["tsconnector.notification.temperaturabateria"] = "Excesso de temperatura na bateria do equipamento",
                ["tsconnector.notification.redelectrica"] = "O equipamento foi desconectado",
                ["tsconnector.notification.bateriabaja"] = "Bateria fraca",
                ["tsconnector.notification.antenas"] = "Tem antenas desconectadas",
                ["tsconnector.notification.sincronizado"] = "O equipamento foi sincronizado",
                ["tsconnector.notification.remoto.conectado"] = "Conexão remota pronta",
                ["tsconnector.notification.remoto.desconectado"] = "Conexão remota perdida",
                ["tsconnector.notification.rebobinado"] = "O equipamento foi rebobinado",
                ["tsconnector.notification.local.conectado"] = "Conexão local pronta para o equipamento",
                ["tsconnector.notification.local.desconectado"] = "Foi perdida a conexão com o equipamento",
                ["tsconnector.notification.updater.disponible"] = "Atualização disponivel",

                ["tsconnector.error.host"] = "Equipamento inacessivel",
                ["tsconnector.error.existetimingpoint"] = "Já existe um equipamento com este IP neste ponto de controlo",
                ["tsconnector.error.mismonombretimingpoint"] = "Já existe um ponto de controlo com o mesmo nome",
                ["tsconnector.error.racetec.carreraactiva"] = "Erro ao obter a corrida ativa do Racetec",
                ["tsconnector.error.racetec.nombrecarreraactiva"] = "Erro ao obter o nome da corrida ativa do Racetec",
                ["tsconnector.error.racetec.timingpoint"] = "Erro ao obter pontos de controlo do Racetec",
                ["tsconnector.error.sindatos"] = "Faltam dados obrigatórios",
                ["tsconnector.error.sinacceso"] = "Impossivel aceder",
                ["tsconnector.error.puertoocupado"] = "A porta indicada está ocupada",

                ["tsconnector.csv.enable"] = "Exportação de CSV pronta",
                ["tsconnector.csv.disable"] = "Exportação de CSV não pronta",
                ["tsconnector.socket.enable"] = "Exportação por Socket pronta",
                ["tsconnector.socket.disable"] = "Exportação por Socket não pronta",
                ["tsconnector.racetec.enable"] = "Exportação para Racetec pronta",
                ["tsconnector.racetec.disable"] = "Exportação para Racetec não pronta",

                ["tsconnector.literal.testconnection"] = "Testar conexão",
                ["tsconnector.literal.remoto"] = "Zenvovik",
                ["tsconnector.literal.racetec"] = "Racetec",
                ["tsconnector.literal.csv"] = "CSV",
                ["tsconnector.literal.socket"] = "Socket",
                ["tsconnector.literal.ip"] = "Morada IP",
                ["tsconnector.literal.tp"] = "Ponto de controle",
                ["tsconnector.literal.add"] = "Adicionar",
                ["tsconnector.literal.accept"] = "Aceitar",
                ["tsconnector.literal.nombre"] = "Nome",
                ["tsconnector.literal.csvexport"] = "Exportar em CSV",
                ["tsconnector.literal.csvdelimitador"] = "Delimitador",
                ["tsconnector.literal.csvcarpeta"] = "Pasta",
                ["tsconnector.literal.csvarchivo"] = "Nome do arquivo",
                ["tsconnector.literal.socketexport"] = "Exportar por Socket",
                ["tsconnector.literal.socketport"] = "Porta",
                ["tsconnector.literal.bbdd"] = "Base de dados",
                ["tsconnector.literal.server"] = "Servidor",
                ["tsconnector.literal.trustedconn"] = "Autenticação do Windows",
                ["tsconnector.literal.user"] = "Usuário",
                ["tsconnector.literal.pass"] = "Contrasenha",
                ["tsconnector.literal.offset"] = "Offset",
                ["tsconnector.literal.hours"] = "Horas",
                ["tsconnector.literal.minutes"] = "Minutos",
                ["tsconnector.literal.seconds"] = "Segundos",
                ["tsconnector.literal.milliseconds"] = "Milésimas",
                ["tsconnector.literal.forcetp"] = "Forçar ponto de controle",
                ["tsconnector.literal.datefilter"] = "Filtrar por datas",
                ["tsconnector.literal.fromfilter"] = "Desde",
                ["tsconnector.literal.tofilter"] = "Até",

                ["tsconnector.literal.rewind"] = "Rebobinar",
                ["tsconnector.literal.access"] = "Aceder",
                ["tsconnector.literal.updating"] = "Atualizando",
                ["tsconnector.literal.updatingreset"] = "Reiniciar aplicação",
                ["tsconnector.literal.yes"] = "Sim",
                ["tsconnector.literal.no"] = "Não",
                ["tsconnector.literal.csvstartconfirm"] = "Aplicamos esta configuração e começamos a exportar?",
                ["tsconnector.literal.csvstopconfirm"] = "Tem certeza que pretende parar de exportar?",
                ["tsconnector.literal.socketstartconfirm"] = "Aplicamos esta configuração e começamos a exportar?",
                ["tsconnector.literal.socketstopconfirm"] = "Tem certeza que pretende parar de exportar?",
                ["tsconnector.literal.racetecstartconfirm"] = "Conexação com o Racetec correta. Guardamos esta forma de conexão na configuração e começamos a exportar?",
                ["tsconnector.literal.racetecstopconfirm"] = "Tem certeza que pretende parar de exportar?",
                ["tsconnector.literal.completed"] = "Completo",
                ["tsconnector.literal.updatecomplete"] = "Atualização completa!",
                ["tsconnector.literal.updateerror"] = "Ocorreu um erro durante a atualização",
                ["tsconnector.literal.updatedetected"] = "Existe uma nova versão desta aplicação, pretende atualizar?",
                ["tsconnector.literal.remotedisconnect"] = "Tem a certeza que pretende desconectar a ligação remota?",
                ["tsconnector.literal.last"] = "Última",
                ["tsconnector.literal.readtag"] = "Leituras",
                ["tsconnector.literal.uniquetag"] = "Únicas",
                ["tsconnector.literal.dorsal"] = "Dorsais",
                ["tsconnector.literal.battpower"] = "Carga",
                ["tsconnector.literal.tagcpu"] = "CPU",
                ["tsconnector.literal.tagrfid"] = "Leitor",
                ["tsconnector.literal.tagbattery"] = "Bateria",
                ["tsconnector.literal.abbrvantenna"] = "Antena",
                ["tsconnector.literal.rewinds"] = "Rebobinadas",
                ["tsconnector.literal.lang"] = "Idioma",
                ["tsconnector.literal.device"] = "Equipamento",
                ["tsconnector.literal.devices"] = "Equipamentos",

                ["tsconnector.title.addpoint"] = "Adicionar equipamento a ponto de controle",
                ["tsconnector.title.addtimingpoint"] = "Adicionar ponto de controle",
                ["tsconnector.title.csvconfig"] = "Configuração CSV",
                ["tsconnector.title.socketconfig"] = "Configuração Socket",
                ["tsconnector.title.racetecconfig"] = "Conectar ao Racetec",
                ["tsconnector.title.rebobinar"] = "Rebobinar equipamento",
                ["tsconnector.title.loginsm"] = "Login na Zenvovik",
                ["tsconnector.title.racesm"] = "Selecionar corrida da Zenvovik",
                ["tsconnector.title.update"] = "Atualizando equipamento",
                ["tsconnector.title.csvexport"] = "Exportar em CSV",
                ["tsconnector.title.socketexport"] = "Export por Socket",
                ["tsconnector.title.sesion"] = "Carregar a sessão anterior?",
                ["tsconnector.title.racetecexport"] = "Exportar para Racetec",
                ["tsconnector.title.update"] = "Atualizar TSConnector",
                ["tsconnector.title.remote"] = "Zenvovik",
                ["tsconnector.title.removetp"] = "Pretende elminar este ponto de controle (e seus equipamentos)?",
                ["tsconnector.title.removepoint"] = "Pretende eliminar este equipamento?",
                ["tsconnector.title.ignorepoint"] = "Pretende ocultar este equipamento?",
                ["tsconnector.instances.error"] = "Existe outro TSConnector aberto",
                ["tsconnector.literal.interop"] = "Conectar-se com...",
                ["tsconnector.literal.export"] = "Exportar para...",
                ["tsconnector.literal.bannedempty"] = "Não existe mais equipamentos ocultos...",
                ["tsconnector.title.banned"] = "Equipamentos ocultos",
                ["tsconnector.title.discoveries"] = "Equipamentos na rede",
                ["tsconnector.literal.timingpointempty"] = "Não existe nenhum ponto de controle",

                ["tsconnector.error.cronometrar.carreraactiva"] = "Erro ao obter a corrida ativa a cronometrar",
                ["tsconnector.error.cronometrar.nombrecarreraactiva"] = "Erro ao obter um nome para a corrida ativa a cronometrar",
                ["tsconnector.cronometrar.enable"] = "Exportação de cronometrar pronta",
                ["tsconnector.cronometrar.disable"] = "Exportação de cronometrar não pronta",
                ["tsconnector.literal.cronometrar"] = "Cronometrar" ,
                ["tsconnector.literal.cronometrarstartconfirm"] = "Conexão com Cronometrar correta. Guardamos esta forma de ligação na configuração e começamos a exportar?",
                ["tsconnector.literal.cronometrarstopconfirm"] = "Tem certeza que pretende parar de exportar?" ,
                ["tsconnector.title.cronometrarconfig"] = "Conectar com Cronometrar" ,
                ["tsconnector.title.cronometrarexport"] = "Exportar Cronometrar" ,

                ["tsconnector.literal.connectionstring"] = "Ligação de conexão"  ,

                ["tsconnector.notification.readerpower"] = "Bateria fraca do leitor de RFID do TsPortable",
                ["tsconnector.notification.devicepower"] = "Bateria fraca do TsPortable",
                ["tsconnector.notification.devicenetwork"] = "A cobertura da conexão é muito fraca",

                ["tsconnector.literal.networklevel"] = "Cobertura"  ,
                ["tsconnector.literal.networktype"] = "Conexão"  ,
                ["tsconnector.literal.readerpower"] = "RFID"  ,
                ["tsconnector.literal.devicepower"] = "TSP"  ,

                ["tsconnector.title.quitconfirm"] = "Pretende realmente finalizar a sessão do TsConnector?",

                ["tsconnector.literal.tsrex.tagloop"] = "Emissor"  ,
                ["tsconnector.literal.tsrex.tagoperationmode"] = "Modo"  ,
                ["tsconnector.literal.tsrex.operationmode.active"] = "Ativo"  ,
                ["tsconnector.literal.tsrex.operationmode.broadcast"] = "Transmissão"  ,

                ["tsconnector.literal.tsrex.tsstatus.shutdown"] = "Desligando"  ,
                ["tsconnector.literal.tsrex.tsstatus.ok"] = "OK"  ,
                ["tsconnector.literal.tsrex.tsstatus.temperatureprewarning"] = "Pré-alerta de temperatura"  ,
                ["tsconnector.literal.tsrex.tsstatus.overtemperature"] = "Alerta de temperatura"  ,
                ["tsconnector.literal.tsrex.tsstatus.undervoltageatvd"] = "Baixa voltagem de transmissão"  ,
                ["tsconnector.literal.tsrex.tsstatus.undervoltageatvs"] = "Baixa voltagem de alimentação"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1"] = "Corrente excessiva na saida 1"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2"] = "Corrente excessiva na saida 2"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3"] = "Corrente excessiva na saida 3"  ,

                ["tsconnector.title.movepoint"] = "Pretende mudar o equipamento de ponto de controle?",
                ["tsconnector.error.moveremotepoint"] = "Os equipamentos remotos não se podem mudar de ponto de controle",
                ["tsconnector.title.movepoint"] = "Pretende mudar o equipamento de ponto de controle?",
                ["tsconnector.error.moveremotepoint"] = "Os equipamentos remotos não se podem mudar de ponto de controle",
                ["tsconnector.error.movepoint.isrewind"] = "Um equipamento em rewind não se pode mudar de ponto de controle",
                ["tsconnector.literal.racelistempty"] = "Não existem corridas em Zenvovik?",

                ["tsconnector.literal.copernico"] = "Copernico",
                ["tsconnector.title.copernicoconfig"] = "Configuração Copernico",
                ["tsconnector.title.copernicoexport"] = "Exportar Copernico",
                ["tsconnector.literal.copernicoexport"] = "Exportar Copernico",
                ["tsconnector.literal.copernicourl"] = "URL",
                ["tsconnector.literal.copernicostartconfirm"] = "Aplicamos esta configuração e começamos a exportar?",
                ["tsconnector.literal.copernicostopconfirm"] = "Tem certeza que pretende parar de exportar?",
                ["tsconnector.error.badcopernicourl"] = "URL inválido ou inacessível",

                ["tsconnector.literal.waves"] = "Saídas" ,
                ["tsconnector.literal.filtertypetwo"] = "Não exportar leituras tipo 1" ,
                ["tsconnector.literal.exportalphanumeric"] = "Exportar chips alfanuméricos" ,
                ["tsconnector.literal.racetecwaveschip"] = "Chip para saídas" ,

                ["tsconnector.literal.chipbatteries"]  = "Bateria de chips",
                ["tsconnector.literal.chipbatteriescopy"]  = "Copiar tabela"
            };
        }
    }
}
