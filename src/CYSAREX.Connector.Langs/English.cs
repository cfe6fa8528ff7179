/*
 * Holds the English interface texts as a table from dotted keys to display strings, offered
 * through the ILanguage contract so the multilanguage utility can treat it like any other language
 * table. The Language property gives the table's fixed name, and GetLanguage builds and returns
 * the whole table. Nothing is stored between calls, so the two members can be used in any order
 * and any number of times. Keys are grouped by their second segment: notification texts for device
 * alerts, error messages, enable and disable messages for each export target, short literal
 * labels, and window or dialog titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// Has no fields and no constructor logic, so every instance gives identical results and one
    /// instance can be shared freely. The only public members are the name property and the table
    /// builder, and they are what this class supplies for the ILanguage contract. The Portuguese
    /// table uses the same keys, so code that asks for a key here finds it there too when the
    /// language is switched.
    /// </summary>
    public class English : Utils.Multilang.ILanguage
    {

        /// <summary>
        /// Expression-bodied and read-only: every read returns the same literal, and nothing can
        /// assign a different name. Any code that compares this name against a stored choice must
        /// match this exact spelling and case, because string equality in .NET is ordinal and
        /// case-sensitive unless a comparer says otherwise.
        /// </summary>
        public string Language => "English";

        /// <summary>
        /// Builds a new dictionary on every call, so each caller gets its own instance. Adding,
        /// removing or changing entries in a returned table has no effect on later calls, and
        /// repeated calls repeat the work of filling every entry. The dictionary uses the default
        /// string comparer, which is ordinal and case-sensitive. For example,
        /// "tsconnector.literal.yes" finds "Yes", while "TSConnector.literal.yes" finds nothing.
        /// Reading a key that is absent through the indexer throws KeyNotFoundException, and
        /// TryGetValue returns false instead. None of the values holds a {0}-style placeholder, so
        /// each text can be shown as it is, without formatting.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // Index initializers call the dictionary's indexer setter, not Add, so a key that
            // appears twice overwrites the earlier value instead of throwing ArgumentException.
            // "tsconnector.title.update" is assigned twice below. Its first value, "Updating
            // device", is replaced by the second, "Update TsConnector", so only the second can
            // ever be read. As a result, the dictionary's Count is one less than the number of
            // entry lines. Several keys share the same text, such as the start and stop
            // confirmations of the different exports. That is allowed, because only keys must be
            // unique. Enumeration order is not guaranteed by Dictionary, so callers must look
            // texts up by key and not by position.
            return new Dictionary<string, string>()
            {
                ["tsconnector.notification.temperaturalector"] = "Excess of temperature in device reader",
                ["tsconnector.notification.temperaturacpu"] = "Excess of temperature in device",
                ["tsconnector.notification.temperaturabateria"] = "Excess of temperature in device battery",
                ["tsconnector.notification.redelectrica"] = "Device has been unplugged",
                ["tsconnector.notification.bateriabaja"] = "Low battery",
                ["tsconnector.notification.antenas"] = "Some antennas are disconnected",
                ["tsconnector.notification.sincronizado"] = "Device was syncronized",
                ["tsconnector.notification.remoto.conectado"] = "Remote connection enabled",
                ["tsconnector.notification.remoto.desconectado"] = "Remote connection lost",
                ["tsconnector.notification.rebobinado"] = "Device has been rewinded",
                ["tsconnector.notification.local.conectado"] = "Local connection with device enabled",
                ["tsconnector.notification.local.desconectado"] = "Connection with device lost",
                ["tsconnector.notification.updater.disponible"] = "Update available",

                ["tsconnector.error.host"] = "Device is unreachable",
                ["tsconnector.error.existetimingpoint"] = "Device with this IP in this Timing Point already exists",
                ["tsconnector.error.mismonombretimingpoint"] = "TimingPoint with this name already exists",
                ["tsconnector.error.racetec.carreraactiva"] = "Error at getting an active race from Racetec",
                ["tsconnector.error.racetec.nombrecarreraactiva"] = "Error at getting an active race name from Racetec",
                ["tsconnector.error.racetec.timingpoint"] = "Error at getting TimingPoints from Racetec",
                ["tsconnector.error.sindatos"] = "Obligatory data missing",
                ["tsconnector.error.sinacceso"] = "Impossible to access",
                ["tsconnector.error.puertoocupado"] = "Indicated port is occupied",

                ["tsconnector.csv.enable"] = "Export to CSV enabled",
                ["tsconnector.csv.disable"] = "Export to CSV disabled",
                ["tsconnector.socket.enable"] = "Export by Socket enabled",
                ["tsconnector.socket.disable"] = "Export by Socket disabled",
                ["tsconnector.racetec.enable"] = "Export to Racetec enabled",
                ["tsconnector.racetec.disable"] = "Export to Racetec disabled",

                ["tsconnector.literal.testconnection"] = "Test connection",
                ["tsconnector.literal.remoto"] = "Zenvovik",
                ["tsconnector.literal.racetec"] = "Racetec",
                ["tsconnector.literal.csv"] = "CSV",
                ["tsconnector.literal.socket"] = "SOCKET",
                ["tsconnector.literal.ip"] = "IP address",
                ["tsconnector.literal.tp"] = "TimingPoint",
                ["tsconnector.literal.add"] = "Add",
                ["tsconnector.literal.accept"] = "Accept",
                ["tsconnector.literal.nombre"] = "Name",
                ["tsconnector.literal.csvexport"] = "Export to CSV",
                ["tsconnector.literal.csvdelimitador"] = "Limitator",
                ["tsconnector.literal.csvcarpeta"] = "Folder",
                ["tsconnector.literal.csvarchivo"] = "File name",
                ["tsconnector.literal.socketexport"] = "Export by Socket",
                ["tsconnector.literal.socketport"] = "Port",
                ["tsconnector.literal.bbdd"] = "Database",
                ["tsconnector.literal.server"] = "Server",
                ["tsconnector.literal.trustedconn"] = "Windows authentification",
                ["tsconnector.literal.user"] = "User",
                ["tsconnector.literal.pass"] = "Password",
                ["tsconnector.literal.offset"] = "Offset",
                ["tsconnector.literal.hours"] = "Hours",
                ["tsconnector.literal.minutes"] = "Minutes",
                ["tsconnector.literal.seconds"] = "Seconds",
                ["tsconnector.literal.milliseconds"] = "Milliseconds",
                ["tsconnector.literal.forcetp"] = "Force TimingPoint",
                ["tsconnector.literal.datefilter"] = "Date filtre",
                ["tsconnector.literal.fromfilter"] = "From",
                ["tsconnector.literal.tofilter"] = "To",

                ["tsconnector.literal.rewind"] = "Rewind",
                ["tsconnector.literal.access"] = "Access",
                ["tsconnector.literal.updating"] = "Updating...",
                ["tsconnector.literal.updatingreset"] = "Application reset",
                ["tsconnector.literal.yes"] = "Yes",
                ["tsconnector.literal.no"] = "No",
                ["tsconnector.literal.csvstartconfirm"] = "Apply this setup and initialize export?",
                ["tsconnector.literal.csvstopconfirm"] = "Are you sure to stop the export?",
                ["tsconnector.literal.socketstartconfirm"] = "Apply this setup and initialize export?",
                ["tsconnector.literal.socketstopconfirm"] = "Are you sure to stop the export?",
                ["tsconnector.literal.racetecstartconfirm"] = "Connection with Racetec is correct. Do you want to save the connection net setup and initialize export?",
                ["tsconnector.literal.racetecstopconfirm"] = "Are you sure to stop the export?",
                ["tsconnector.literal.completed"] = "Completed",
                ["tsconnector.literal.updatecomplete"] = "Update complete!",
                ["tsconnector.literal.updateerror"] = "An error occurred during the update",
                ["tsconnector.literal.updatedetected"] = "There is a new app version available. Do you want to update?",
                ["tsconnector.literal.remotedisconnect"] = "Are you sure to disconnect remote?",
                ["tsconnector.literal.last"] = "Last",
                ["tsconnector.literal.readtag"] = "Reads",
                ["tsconnector.literal.uniquetag"] = "Unique",
                ["tsconnector.literal.dorsal"] = "bibs",
                ["tsconnector.literal.battpower"] = "Power",
                ["tsconnector.literal.tagcpu"] = "CPU",
                ["tsconnector.literal.tagrfid"] = "Reader",
                ["tsconnector.literal.tagbattery"] = "Battery",
                ["tsconnector.literal.abbrvantenna"] = "Ant.",
                ["tsconnector.literal.rewinds"] = "Rewinded",
                ["tsconnector.literal.lang"] = "Language",
                ["tsconnector.literal.device"] = "device",
                ["tsconnector.literal.devices"] = "devices",

                ["tsconnector.title.addpoint"] = "Add device to TimingPoint",
                ["tsconnector.title.addtimingpoint"] = "Add TimingPoint",
                ["tsconnector.title.csvconfig"] = "CSV setup",
                ["tsconnector.title.socketconfig"] = "SOCKET setup",
                ["tsconnector.title.racetecconfig"] = "Connect to Racetec",
                ["tsconnector.title.rebobinar"] = "Rewind device",
                ["tsconnector.title.loginsm"] = "Login with Zenvovik",
                ["tsconnector.title.racesm"] = "Choose a rce from Zenvovik",
                ["tsconnector.title.update"] = "Updating device",
                ["tsconnector.title.csvexport"] = "Export to CSV",
                ["tsconnector.title.socketexport"] = "Export by SOCKET",
                ["tsconnector.title.sesion"] = "Do you want to load the previous session?",
                ["tsconnector.title.racetecexport"] = "Export to Racetec",
                ["tsconnector.title.update"] = "Update TsConnector",
                ["tsconnector.title.remote"] = "Zenvovik",
                ["tsconnector.title.removetp"] = "Do you want to delete this TimingPoint (and its devices)?",
                ["tsconnector.title.removepoint"] = "Do you want to delete this device?",
                ["tsconnector.title.ignorepoint"] = "Do you want to hide this device?",
                ["tsconnector.instances.error"] = "There is another TsConnector open",
                ["tsconnector.literal.interop"] = "Connect to...",
                ["tsconnector.literal.export"] = "Export to...",
                ["tsconnector.literal.bannedempty"] = "No devices hidden...",
                ["tsconnector.title.banned"] = "Hidden devices",
                ["tsconnector.title.discoveries"] = "Devices in the network",
                ["tsconnector.literal.timingpointempty"] = "There is no TimingPoint",

                ["tsconnector.error.cronometrar.carreraactiva"] = "Error at getting an active race from Cronometrar",
                ["tsconnector.error.cronometrar.nombrecarreraactiva"] = "Error at getting an active race name from Cronometrar",
                ["tsconnector.cronometrar.enable"] = "Export to Cronometrar enabled",
                ["tsconnector.cronometrar.disable"] = "Export to Cronometrar disabled",
                ["tsconnector.literal.cronometrar"] = "Cronometrar" ,
                ["tsconnector.literal.cronometrarstartconfirm"] = "Connection with Cronometrar is correct. Do you want to save the connection net setup and initialize export?",
                ["tsconnector.literal.cronometrarstopconfirm"] = "Are you sure to stop the export?" ,
                ["tsconnector.title.cronometrarconfig"] = "Connect to Cronometrar" ,
                ["tsconnector.title.cronometrarexport"] = "Export to Cronometrar" ,

                ["tsconnector.literal.connectionstring"] = "Connection String"  ,

                ["tsconnector.notification.readerpower"] = "Low battery of TsPortable's RFID reader",
                ["tsconnector.notification.devicepower"] = "Low battery of TsPortable",
                ["tsconnector.notification.devicenetwork"] = "Low network signal",

                ["tsconnector.literal.networklevel"] = "Signal"  ,
                ["tsconnector.literal.networktype"] = "Connection"  ,
                ["tsconnector.literal.readerpower"] = "RFID"  ,
                ["tsconnector.literal.devicepower"] = "TSP"  ,

                ["tsconnector.title.quitconfirm"] = "Do you really want to end the TsConnector session?",

                ["tsconnector.literal.tsrex.tagloop"] = "Emitter"  ,
                ["tsconnector.literal.tsrex.tagoperationmode"] = "Operation Mode"  ,
                ["tsconnector.literal.tsrex.operationmode.active"] = "Active"  ,
                ["tsconnector.literal.tsrex.operationmode.broadcast"] = "Broadcast"  ,

                ["tsconnector.literal.tsrex.tsstatus.shutdown"] = "Shutdown"  ,
                ["tsconnector.literal.tsrex.tsstatus.ok"] = "Ok"  ,
                ["tsconnector.literal.tsrex.tsstatus.temperatureprewarning"] = "Temperature pre-warning"  ,
                ["tsconnector.literal.tsrex.tsstatus.overtemperature"] = "Over-temperature"  ,
                ["tsconnector.literal.tsrex.tsstatus.undervoltageatvd"] = "Under voltage at Vd"  ,
                ["tsconnector.literal.tsrex.tsstatus.undervoltageatvs"] = "Under voltage at Vs"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1"] = "Over-current on output 1"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2"] = "Over-current on output 2"  ,
                ["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3"] = "Over-current on output 3"  ,

                ["tsconnector.title.movepoint"] = "Do you really want to move the device to the selected Timing Point?",
                ["tsconnector.error.moveremotepoint"] = "Remote devices cannot be moved",
                ["tsconnector.error.movepoint.isrewind"] = "A device in rewind cannot be moved",
                ["tsconnector.literal.racelistempty"] = "No races at Zenvovik?"  ,

                ["tsconnector.literal.copernico"] = "Copernico",
                ["tsconnector.title.copernicoconfig"] = "Copernico Setup"  ,
                ["tsconnector.title.copernicoexport"] = "Export to Copernico"  ,
                ["tsconnector.literal.copernicoexport"] = "Export to Copernico"  ,
                ["tsconnector.literal.copernicourl"] = "URL"  ,
                ["tsconnector.literal.copernicostartconfirm"] = "Apply this setup and initialize export?",
                ["tsconnector.literal.copernicostopconfirm"] = "Are you sure to stop the export?",
                ["tsconnector.error.badcopernicourl"] = "Invalid or unreachable URL",

                ["tsconnector.literal.waves"] = "Waves" ,
                ["tsconnector.literal.filtertypetwo"] = "Filter type 1 reads" ,
                ["tsconnector.literal.exportalphanumeric"] = "Export alphanumeric chips" ,
                ["tsconnector.literal.racetecwaveschip"] = "Chip Code for waves" ,

                ["tsconnector.literal.chipbatteries"]  = "Chip Batteries",
                ["tsconnector.literal.chipbatteriescopy"]  = "Copy Table"


            };
        }
    }
}
