/*
 * Supplies the French text table: Language gives the display name, and GetLanguage builds a new
 * key-to-text dictionary on each call. Keys are dotted lowercase strings grouped by prefix:
 * notification, error, the per-export enable and disable pairs, literal, title and instances.
 * Spanish returns the same set of keys, so a lookup by any key here works the same way against
 * either class. Nothing is cached or shared between calls, so the two members hold no state and
 * need no particular call order.
 */
using System.Collections.Generic;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// Implements ILanguage with two read-only members and no fields, so every instance behaves the
    /// same and carries nothing between calls. An entry here is tied to its Spanish counterpart
    /// only by its key text, since neither class refers to the other. A new message therefore gets
    /// one entry in GetLanguage here and an entry under the identical key in Spanish.
    /// </summary>
    public class French : ILanguage
    {
        /// <summary>
        /// The name is written in the language itself, with its accented letter, rather than in
        /// English. The getter computes nothing and always returns this same literal, unlike
        /// GetLanguage, which allocates a new table on each call.
        /// </summary>
        public string Language { get { return "Français"; } }

        /// <summary>
        /// Builds the table with a collection initializer, which calls Add once for each entry in
        /// source order. Add throws ArgumentException when a key is already present, so a repeated
        /// key would not be caught at compile time but would make every call to this method fail at
        /// run time. Lookups in the result use the default string comparer, which is ordinal and
        /// case-sensitive. For example, "tsconnector.literal.yes" finds "Oui", while
        /// "Tsconnector.literal.yes" or the same key with a trailing space finds nothing.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // A new Dictionary is allocated on every call. A caller that edits the returned table
            // changes only its own copy, and the next call starts again from these literals.
            // Calling once and keeping the result avoids rebuilding every entry for each lookup.
            // Several values repeat word for word: csvstartconfirm, socketstartconfirm and
            // copernicostartconfirm share one sentence, and all five stop confirmations read
            // "Êtes-vous sûr d'arrêter l'exportation?". No value contains a {0}-style placeholder,
            // so none expects formatting arguments. Apostrophes need no escaping in these regular
            // literals; only a double quote or a backslash inside a text would. Some values stay
            // as written in every language, such as CSV, SOCKET, RFID, OK and Offset.
            return new Dictionary<string, string>
            {
                { "tsconnector.notification.temperaturalector", "Excès de température dans le lecteur" },
                { "tsconnector.notification.temperaturacpu", "Excès de température dans l'equipe" },
                { "tsconnector.notification.temperaturabateria", "Excès de température dans la batterie de l'equipe" },
                { "tsconnector.notification.redelectrica", "L'equipe a été débranché" },
                { "tsconnector.notification.bateriabaja", "Batterie faible" },
                { "tsconnector.notification.antenas", "Des antennes sont déconnectées" },
                { "tsconnector.notification.sincronizado", "L'equipe a été synchronisé" },
                { "tsconnector.notification.remoto.conectado", "Connexion à distance activée" },
                { "tsconnector.notification.remoto.desconectado", "Connexion à distance perdu" },
                { "tsconnector.notification.rebobinado", "L'equipe a été rembobin" },
                { "tsconnector.notification.local.conectado", "Connexion locale avec l'equipe activé" },
                { "tsconnector.notification.local.desconectado", "Connexion avec l'equipe perdu" },
                { "tsconnector.notification.updater.disponible", "Update disponible" },

                { "tsconnector.error.host", "L'equipe est inaccessible" },
                { "tsconnector.error.existetimingpoint", "L'equipe avec cette IP dans ce point chrono existe déjà" },
                { "tsconnector.error.mismonombretimingpoint", "Point chrono avec ce nom existe déjà" },
                { "tsconnector.error.racetec.carreraactiva", "Erreur de prendre une course active à partir de Racetec" },
                { "tsconnector.error.racetec.nombrecarreraactiva", "Erreur de prendre un nom d'une course active à partir de Racetec" },
                { "tsconnector.error.racetec.timingpoint", "Erreur de prendre points chrono à partir Racetec" },
                { "tsconnector.error.sindatos", "Manquant les dates requises" },
                { "tsconnector.error.sinacceso", "Impossible d'accéder" },
                { "tsconnector.error.puertoocupado", "Le port indiqué est occupé" },
                { "tsconnector.error.cronometrar.carreraactiva", "Erreur de prendre une course active à partir de Cronometrar" },
                { "tsconnector.error.cronometrar.nombrecarreraactiva", "Erreur de prendre un nom d'une course active à partir de Cronometrar" },
                { "tsconnector.error.badcopernicourl", "URL incorrecte ou inaccessible" },
                { "tsconnector.error.moveremotepoint", "Les systèmes distants ne peuvent pas être déplacé de point chrono" },
                { "tsconnector.error.movepoint.isrewind", "Un système en rewind ne peut pas être déplacé de point chrono" },

                { "tsconnector.csv.enable", "L'export vers CSV activé" },
                { "tsconnector.csv.disable", "L'export vers CSV désactivé" },
                { "tsconnector.socket.enable", "L'export par Socket activé" },
                { "tsconnector.socket.disable", "L'export par Socket désactivé" },
                { "tsconnector.racetec.enable", "L'export vers Racetec activé" },
                { "tsconnector.racetec.disable", "L'export vers Racetec désactivé" },
                { "tsconnector.cronometrar.enable", "L'export vers Cronometrar activé" },
                { "tsconnector.cronometrar.disable", "L'export vers Cronometrar désactivé" },

                { "tsconnector.literal.testconnection", "Tester la connexion" },
                { "tsconnector.literal.remoto", "Zenvovik" },
                { "tsconnector.literal.racetec", "Racetec" },
                { "tsconnector.literal.csv", "CSV" },
                { "tsconnector.literal.socket", "SOCKET" },
                { "tsconnector.literal.ip", "adresse IP" },
                { "tsconnector.literal.tp", "Point chrono" },
                { "tsconnector.literal.add", "Ajouter" },
                { "tsconnector.literal.accept", "Accepter" },
                { "tsconnector.literal.nombre", "Nom" },
                { "tsconnector.literal.csvexport", "Export vers CSV" },
                { "tsconnector.literal.csvdelimitador", "Délimiteur" },
                { "tsconnector.literal.csvcarpeta", "Dossier" },
                { "tsconnector.literal.csvarchivo", "Nom de fichier" },
                { "tsconnector.literal.socketexport", "Export par Socket" },
                { "tsconnector.literal.socketport", "Port" },
                { "tsconnector.literal.bbdd", "Base de dates" },
                { "tsconnector.literal.server", "Serveur" },
                { "tsconnector.literal.trustedconn", "Authentification de Windows" },
                { "tsconnector.literal.user", "Utilisateur" },
                { "tsconnector.literal.pass", "Mot de passe" },
                { "tsconnector.literal.offset", "Offset" },
                { "tsconnector.literal.hours", "Heures" },
                { "tsconnector.literal.minutes", "Minutes" },
                { "tsconnector.literal.seconds", "Secondes" },
                { "tsconnector.literal.milliseconds", "Milliseconds" },
                { "tsconnector.literal.forcetp", "Forcer le point chrono" },
                { "tsconnector.literal.datefilter", "Filtrer par date" },
                { "tsconnector.literal.fromfilter", "De" },
                { "tsconnector.literal.tofilter", "En" },
                { "tsconnector.literal.rewind", "Rembobiner" },
                { "tsconnector.literal.access", "Acceder" },
                { "tsconnector.literal.updating", "Updating..." },
                { "tsconnector.literal.updatingreset", "réinitialisation de l'app" },
                { "tsconnector.literal.yes", "Oui" },
                { "tsconnector.literal.no", "Non" },
                { "tsconnector.literal.csvstartconfirm", "Appliquer cette configuration et initialiser l'exportation?" },
                { "tsconnector.literal.csvstopconfirm", "Êtes-vous sûr d'arrêter l'exportation?" },
                { "tsconnector.literal.socketstartconfirm", "Appliquer cette configuration et initialiser l'exportation?" },
                { "tsconnector.literal.socketstopconfirm", "Êtes-vous sûr d'arrêter l'exportation?" },
                { "tsconnector.literal.racetecstartconfirm", "La connexion avec Racetec est correcte. Voulez-vous enregistrer la configuration du réseau de connexion et initialiser l'exportation?" },
                { "tsconnector.literal.racetecstopconfirm", "Êtes-vous sûr d'arrêter l'exportation?" },
                { "tsconnector.literal.completed", "Terminé" },
                { "tsconnector.literal.updatecomplete", "Update terminé!" },
                { "tsconnector.literal.updateerror", "Une erreur s'est produite lors de l'update" },
                { "tsconnector.literal.updatedetected", "Une nouvelle version d'application disponible. Voulez-vous le faire update?" },
                { "tsconnector.literal.remotedisconnect", "Êtes-vous sûr de déconnecter la connexion éloignée?" },
                { "tsconnector.literal.last", "Dernier" },
                { "tsconnector.literal.readtag", "Lectures" },
                { "tsconnector.literal.uniquetag", "Uniques" },
                { "tsconnector.literal.dorsal", "Dossards" },
                { "tsconnector.literal.battpower", "Charge" },
                { "tsconnector.literal.tagcpu", "CPU" },
                { "tsconnector.literal.tagrfid", "Lecteur"},
                { "tsconnector.literal.tagbattery", "Batterie"},
                { "tsconnector.literal.abbrvantenna", "Ant." },
                { "tsconnector.literal.rewinds", "Rebobiné" },
                { "tsconnector.literal.lang", "Langue" },
                { "tsconnector.literal.device", "equipe" },
                { "tsconnector.literal.devices", "equipes" },

                { "tsconnector.title.addpoint", "Ajouter l'equipe à point chrono" },
                { "tsconnector.title.addtimingpoint", "Ajouter point chrono" },
                { "tsconnector.title.csvconfig", "CSV setup" },
                { "tsconnector.title.socketconfig", "SOCKET setup" },
                { "tsconnector.title.racetecconfig", "Connecter à Racetec" },
                { "tsconnector.title.rebobinar", "Rembobiner l'equipe" },
                { "tsconnector.title.loginsm", "Login avec Zenvovik" },
                { "tsconnector.title.racesm", "Choisir une course de Zenvovik" },
                { "tsconnector.title.csvexport", "Export vers CSV" },
                { "tsconnector.title.socketexport", "Export par SOCKET" },
                { "tsconnector.title.sesion", "Voulez-vous charger la session précédente?" },
                { "tsconnector.title.racetecexport", "Export vers Racetec" },
                { "tsconnector.title.update", "Update TsConnector" },
                { "tsconnector.title.remote", "Zenvovik" },
                { "tsconnector.title.removetp", "Voulez-vous supprimer ce point chrono (et ses equipes)?" },
                { "tsconnector.title.removepoint", "Voulez-vous supprimer ce equipe" },
                { "tsconnector.title.ignorepoint", "Voulez-vous cacher ce equipe" },

                { "tsconnector.instances.error", "Il y a un autre TsConnector ouvert"},

                { "tsconnector.literal.interop", "Connecter avec..." },
                { "tsconnector.literal.export", "Export vers..." },
                { "tsconnector.literal.bannedempty", "Aucun equipe caché..." },
                { "tsconnector.title.banned", "equipes cachés" },
                { "tsconnector.title.discoveries", "Des equipes dans réseau" },
                { "tsconnector.literal.timingpointempty", "Il n'y a pas de point chrono" },

                { "tsconnector.literal.cronometrar", "Cronometrar" },
                { "tsconnector.literal.cronometrarstartconfirm", "La connexion avec Cronometrar est correcte. Voulez-vous enregistrer la configuration du réseau de connexion et initialiser l'exportation?" },
                { "tsconnector.literal.cronometrarstopconfirm", "Êtes-vous sûr d'arrêter l'exportation?" },
                { "tsconnector.title.cronometrarconfig", "Connecter à Cronometrar" },
                { "tsconnector.title.cronometrarexport", "Export vers Cronometrar" },
                { "tsconnector.literal.connectionstring", "Chaîne de connexion" },

                { "tsconnector.notification.readerpower", "Batterie faible du lecteur rfid du TsPortable" },
                { "tsconnector.notification.devicepower", "Batterie faible du TsPortable" },
                { "tsconnector.notification.devicenetwork", "La intensité du signal est très faible" },
                { "tsconnector.literal.networklevel", "Signal" },
                { "tsconnector.literal.networktype", "Connexion" },
                { "tsconnector.literal.readerpower", "RFID" },
                { "tsconnector.literal.devicepower", "TSP" },

                { "tsconnector.title.quitconfirm", "Voulez-vous vraiment terminer la session dans TsConnector?" },

                { "tsconnector.literal.tsrex.tagloop", "Emetteur" },
                { "tsconnector.literal.tsrex.tagoperationmode", "Mode" },
                { "tsconnector.literal.tsrex.operationmode.active", "Actif" },
                { "tsconnector.literal.tsrex.operationmode.broadcast", "Broadcast" },
                { "tsconnector.literal.tsrex.tsstatus.shutdown", "Off" },
                { "tsconnector.literal.tsrex.tsstatus.ok", "OK" },
                { "tsconnector.literal.tsrex.tsstatus.temperatureprewarning", "Préavis de température" },
                { "tsconnector.literal.tsrex.tsstatus.overtemperature", "Alerte de température" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvd", "Faible tension de transmission" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvs", "Faible tension de alimentation" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1", "Courant excessif en sortie 1" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2", "Courant excessif en sortie 2" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3", "Courant excessif en sortie 3" },

                { "tsconnector.title.movepoint", "Souhaitez-vous déplacer le système vers le point chrono sélectionné?" },

                { "tsconnector.literal.racelistempty", "Y a t'il des courses configurées dans Zenvovik?" },

                { "tsconnector.literal.copernico", "Copernico" },
                { "tsconnector.title.copernicoconfig", "Copernico setup" },
                { "tsconnector.title.copernicoexport", "Export vers Copernico" },
                { "tsconnector.literal.copernicoexport", "Export vers Copernico" },
                { "tsconnector.literal.copernicourl", "URL" },
                { "tsconnector.literal.copernicostartconfirm", "Appliquer cette configuration et initialiser l'exportation?" },
                { "tsconnector.literal.copernicostopconfirm", "Êtes-vous sûr d'arrêter l'exportation?" },

                { "tsconnector.literal.waves", "Départs" },
                { "tsconnector.literal.filtertypetwo", "Ne pas exporter tipe 1 lectures" },
                { "tsconnector.literal.exportalphanumeric", "Export alphanumeric puces" },
                { "tsconnector.literal.racetecwaveschip", "Puce pour les sorties" },
                { "tsconnector.literal.chipbatteries", "Batterie de puces" },
                { "tsconnector.literal.chipbatteriescopy", "Copier le tableau" }
            };
        }
    }
}
