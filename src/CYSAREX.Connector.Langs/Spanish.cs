/*
 * Supplies the Spanish text table in the same shape as French: Language returns the display name,
 * and GetLanguage builds a new key-to-text dictionary each time it is called. The keys match those
 * in French and are grouped by the same dotted prefixes, so the same lookup can be made against
 * either table. The class holds no state and caches nothing, so its members can be called in any
 * order and any number of times.
 */
using System.Collections.Generic;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// Has no fields, only a constant property and a method that rebuilds its table on each call,
    /// so separate instances cannot differ. A Spanish text is paired with its French counterpart
    /// only through the identical key string. A key renamed here but not in French, or the other
    /// way round, leaves the two tables answering different lookups.
    /// </summary>
    public class Spanish : ILanguage
    {
        /// <summary>
        /// The name is given in Spanish with its accented letter, not in English, and is the same
        /// literal on every call. Like the accented texts and the opening "¿" in the table, it
        /// keeps its characters only if the file is saved in an encoding the compiler reads
        /// correctly.
        /// </summary>
        public string Language { get { return "Español"; } }

        /// <summary>
        /// Returns a table filled by a collection initializer, which calls Add for each entry in
        /// the order written. A key listed twice would throw ArgumentException from Add each time
        /// this method runs, not when the code compiles. The default comparer matches keys
        /// ordinally and with case. For example, "tsconnector.literal.yes" yields "Si", while
        /// "tsconnector.literal.YES" is not found.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // Each call allocates a separate Dictionary, so edits a caller makes to one result
            // never reach another caller or a later call. Keeping one result avoids rebuilding the
            // whole table for each lookup. Some values repeat exactly: the csv, socket and
            // copernico start confirmations share "¿Aplicamos esta configuración y comenzamos a
            // exportar?", and all five stop confirmations read "¿Está seguro de parar de
            // exportar?". Some terms are left untranslated here, such as TimingPoint, Offset and
            // Broadcast, which French renders partly in French. No value has a {0}-style
            // placeholder, so every text is complete without formatting arguments.
            return new Dictionary<string, string>
            {
                { "tsconnector.notification.temperaturalector", "Exceso de temperatura en el lector del equipo" },
                { "tsconnector.notification.temperaturacpu", "Exceso de temperatura en el equipo" },
                { "tsconnector.notification.temperaturabateria", "Exceso de temperatura en la batería del equipo" },
                { "tsconnector.notification.redelectrica", "El equipo ha sido desenchufado" },
                { "tsconnector.notification.bateriabaja", "Batería baja" },
                { "tsconnector.notification.antenas", "Tiene antenas desconectadas" },
                { "tsconnector.notification.sincronizado", "El equipo ha sido sincronizado" },
                { "tsconnector.notification.remoto.conectado", "Conexión en remoto habilitada" },
                { "tsconnector.notification.remoto.desconectado", "Se ha perdido la conexión en remoto" },
                { "tsconnector.notification.rebobinado", "El equipo ha sido rebobinado" },
                { "tsconnector.notification.local.conectado", "Conexión en local habilitada con el equipo" },
                { "tsconnector.notification.local.desconectado", "Se ha perdido la conexión con el equipo" },
                { "tsconnector.notification.updater.disponible", "Actualización disponible" },

                { "tsconnector.error.host", "Equipo inalcanzable" },
                { "tsconnector.error.existetimingpoint", "Ya existe un equipo con esta ip en este timingpoint" },
                { "tsconnector.error.mismonombretimingpoint", "Ya existe un TimingPoint con el mismo nombre" },
                { "tsconnector.error.racetec.carreraactiva", "Error al obtener la carrera activa de Racetec" },
                { "tsconnector.error.racetec.nombrecarreraactiva", "Error al obtener nombre de carrera activa de Racetec" },
                { "tsconnector.error.racetec.timingpoint", "Error al obtener TimingPoints de Racetec" },
                { "tsconnector.error.sindatos", "Faltan datos obligatorios" },
                { "tsconnector.error.sinacceso", "Imposible acceder" },
                { "tsconnector.error.puertoocupado", "El puerto indicado está ocupado" },
                { "tsconnector.error.cronometrar.carreraactiva", "Error al obtener la carrera activa de Cronometrar" },
                { "tsconnector.error.cronometrar.nombrecarreraactiva", "Error al obtener nombre de carrera activa de Cronometrar" },
                { "tsconnector.error.badcopernicourl", "URL no válida o inalcanzable" },
                { "tsconnector.error.moveremotepoint", "Los equipos remotos no se pueden mover de TimingPoint" },
                { "tsconnector.error.movepoint.isrewind", "Un equipo en rewind no se puede mover de TimingPoint" },

                { "tsconnector.csv.enable", "Exportación a CSV habilitada" },
                { "tsconnector.csv.disable", "Exportación a CSV deshabilitada" },
                { "tsconnector.socket.enable", "Exportación por Socket habilitada" },
                { "tsconnector.socket.disable", "Exportación por Socket deshabilitada" },
                { "tsconnector.racetec.enable", "Exportación a Racetec habilitada" },
                { "tsconnector.racetec.disable", "Exportación a Racetec deshabilitada" },
                { "tsconnector.cronometrar.enable", "Exportación a Cronometrar habilitada" },
                { "tsconnector.cronometrar.disable", "Exportación a Cronometrar deshabilitada" },

                { "tsconnector.literal.testconnection", "Probar Conexión" },
                { "tsconnector.literal.remoto", "Zenvovik" },
                { "tsconnector.literal.racetec", "Racetec" },
                { "tsconnector.literal.csv", "CSV" },
                { "tsconnector.literal.socket", "SOCKET" },
                { "tsconnector.literal.ip", "Dirección IP" },
                { "tsconnector.literal.tp", "TimingPoint" },
                { "tsconnector.literal.add", "Añadir" },
                { "tsconnector.literal.accept", "Aceptar" },
                { "tsconnector.literal.nombre", "Nombre" },
                { "tsconnector.literal.csvexport", "Exportar a CSV" },
                { "tsconnector.literal.csvdelimitador", "Delimitador" },
                { "tsconnector.literal.csvcarpeta", "Carpeta" },
                { "tsconnector.literal.csvarchivo", "Nombre Archivo" },
                { "tsconnector.literal.socketexport", "Exportar por Socket" },
                { "tsconnector.literal.socketport", "Puerto" },
                { "tsconnector.literal.bbdd", "Base de Datos" },
                { "tsconnector.literal.server", "Servidor" },
                { "tsconnector.literal.trustedconn", "Autenticación de Windows" },
                { "tsconnector.literal.user", "Usuario" },
                { "tsconnector.literal.pass", "Contraseña" },
                { "tsconnector.literal.offset", "Offset" },
                { "tsconnector.literal.hours", "Horas" },
                { "tsconnector.literal.minutes", "Minutos" },
                { "tsconnector.literal.seconds", "Segundos" },
                { "tsconnector.literal.milliseconds", "Milésimas" },
                { "tsconnector.literal.forcetp", "Forzar TimingPoint" },
                { "tsconnector.literal.datefilter", "Filtrar por Fechas" },
                { "tsconnector.literal.fromfilter", "Desde" },
                { "tsconnector.literal.tofilter", "Hasta" },
                { "tsconnector.literal.rewind", "Rebobinar" },
                { "tsconnector.literal.access", "Acceder" },
                { "tsconnector.literal.updating", "Actualizando..." },
                { "tsconnector.literal.updatingreset", "Reiniciar aplicación" },
                { "tsconnector.literal.yes", "Si" },
                { "tsconnector.literal.no", "No" },
                { "tsconnector.literal.csvstartconfirm", "¿Aplicamos esta configuración y comenzamos a exportar?" },
                { "tsconnector.literal.csvstopconfirm", "¿Está seguro de parar de exportar?" },
                { "tsconnector.literal.socketstartconfirm", "¿Aplicamos esta configuración y comenzamos a exportar?" },
                { "tsconnector.literal.socketstopconfirm", "¿Está seguro de parar de exportar?" },
                { "tsconnector.literal.racetecstartconfirm", "Conexión con Racetec correcta ¿Guardamos esta cadena de conexión en la configuración y comenzamos a exportar?" },
                { "tsconnector.literal.racetecstopconfirm", "¿Está seguro de parar de exportar?" },
                { "tsconnector.literal.completed", "completado" },
                { "tsconnector.literal.updatecomplete", "¡Actualización completada!" },
                { "tsconnector.literal.updateerror", "Ha ocurrido un error durante la actualización" },
                { "tsconnector.literal.updatedetected", "Hay una nueva versión de la aplicación. ¿Actualizamos?" },
                { "tsconnector.literal.remotedisconnect", "¿Esta seguro de desconectar en remoto?" },
                { "tsconnector.literal.last", "Última" },
                { "tsconnector.literal.readtag", "Lecturas" },
                { "tsconnector.literal.uniquetag", "Únicas" },
                { "tsconnector.literal.dorsal", "dorsales" },
                { "tsconnector.literal.battpower", "Carga" },
                { "tsconnector.literal.tagcpu", "CPU" },
                { "tsconnector.literal.tagrfid", "Lector"},
                { "tsconnector.literal.tagbattery", "Batería"},
                { "tsconnector.literal.abbrvantenna", "Ant." },
                { "tsconnector.literal.rewinds", "Rebobinadas" },
                { "tsconnector.literal.lang", "Idioma" },
                { "tsconnector.literal.device", "equipo" },
                { "tsconnector.literal.devices", "equipos" },

                { "tsconnector.title.addpoint", "Añadir Equipo a TimingPoint" },
                { "tsconnector.title.addtimingpoint", "Añadir TimingPoint" },
                { "tsconnector.title.csvconfig", "Configuración CSV" },
                { "tsconnector.title.socketconfig", "Configuración SOCKET" },
                { "tsconnector.title.racetecconfig", "Conectar con Racetec" },
                { "tsconnector.title.rebobinar", "Rebobinar Equipo" },
                { "tsconnector.title.loginsm", "Login con Zenvovik" },
                { "tsconnector.title.racesm", "Seleccionar Carrera de Zenvovik" },
                { "tsconnector.title.csvexport", "Exportar a CSV" },
                { "tsconnector.title.socketexport", "Exportar por SOCKET" },
                { "tsconnector.title.sesion", "¿Cargamos la sesión anterior?" },
                { "tsconnector.title.racetecexport", "Exportar a Racetec" },
                { "tsconnector.title.update", "Actualizar TsConnector" },
                { "tsconnector.title.remote", "Zenvovik" },
                { "tsconnector.title.removetp", "¿Quieres eliminar este TimingPoint (y sus equipos)?" },
                { "tsconnector.title.removepoint", "¿Quieres eliminar este equipo?" },
                { "tsconnector.title.ignorepoint", "¿Quieres ocultar este equipo?" },

                { "tsconnector.instances.error", "Hay otro TsConnector abierto"},

                { "tsconnector.literal.interop", "Conectarse con..." },
                { "tsconnector.literal.export", "Exportar a..." },
                { "tsconnector.literal.bannedempty", "No hay más equipos ocultos..." },
                { "tsconnector.title.banned", "Equipos ocultos" },
                { "tsconnector.title.discoveries", "Equipos en la red" },
                { "tsconnector.literal.timingpointempty", "No hay ningún TimingPoint" },

                { "tsconnector.literal.cronometrar", "Cronometrar" },
                { "tsconnector.literal.cronometrarstartconfirm", "Conexión con Cronometrar correcta ¿Guardamos esta cadena de conexión en la configuración y comenzamos a exportar?" },
                { "tsconnector.literal.cronometrarstopconfirm", "¿Está seguro de parar de exportar?" },
                { "tsconnector.title.cronometrarconfig", "Conectar con Cronometrar" },
                { "tsconnector.title.cronometrarexport", "Exportar a Cronometrar" },
                { "tsconnector.literal.connectionstring", "Cadena de Conexión" },

                { "tsconnector.notification.readerpower", "Batería baja del lector de rfid de TsPortable" },
                { "tsconnector.notification.devicepower", "Batería baja de TsPortable" },
                { "tsconnector.notification.devicenetwork", "La cobertura de la conexión es muy baja" },
                { "tsconnector.literal.networklevel", "Cobertura" },
                { "tsconnector.literal.networktype", "Conexión" },
                { "tsconnector.literal.readerpower", "RFID" },
                { "tsconnector.literal.devicepower", "TSP" },

                { "tsconnector.title.quitconfirm", "¿Desea realmente finalizar la sesión de TsConnector?" },

                { "tsconnector.literal.tsrex.tagloop", "Emisor" },
                { "tsconnector.literal.tsrex.tagoperationmode", "Modo" },
                { "tsconnector.literal.tsrex.operationmode.active", "Activo" },
                { "tsconnector.literal.tsrex.operationmode.broadcast", "Broadcast" },
                { "tsconnector.literal.tsrex.tsstatus.shutdown", "Apagado" },
                { "tsconnector.literal.tsrex.tsstatus.ok", "OK" },
                { "tsconnector.literal.tsrex.tsstatus.temperatureprewarning", "Prealerta de temperatura" },
                { "tsconnector.literal.tsrex.tsstatus.overtemperature", "Alerta de temperatura" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvd", "Bajo voltaje de transmisión" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvs", "Bajo voltaje de alimentación" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1", "Corriente excesiva en salida 1" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2", "Corriente excesiva en salida 2" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3", "Corriente excesiva en salida 3" },

                { "tsconnector.title.movepoint", "¿Quiere mover el equipo de TimingPoint?" },

                { "tsconnector.literal.racelistempty", "¿No hay carreras en Zenvovik?" },

                { "tsconnector.literal.copernico", "Copernico" },
                { "tsconnector.title.copernicoconfig", "Configuración Copernico" },
                { "tsconnector.title.copernicoexport", "Exportar a Copernico" },
                { "tsconnector.literal.copernicoexport", "Exportar a Copernico" },
                { "tsconnector.literal.copernicourl", "URL" },
                { "tsconnector.literal.copernicostartconfirm", "¿Aplicamos esta configuración y comenzamos a exportar?" },
                { "tsconnector.literal.copernicostopconfirm", "¿Está seguro de parar de exportar?" },

                { "tsconnector.literal.waves", "Salidas" },
                { "tsconnector.literal.filtertypetwo", "Filtrar lecturas tipo 1" },
                { "tsconnector.literal.exportalphanumeric", "Exportar chips alfanuméricos" },
                { "tsconnector.literal.racetecwaveschip", "Chip para salidas" },
                { "tsconnector.literal.chipbatteries", "Batería de chips" },
                { "tsconnector.literal.chipbatteriescopy", "Copiar tabla" }
            };
        }
    }
}
