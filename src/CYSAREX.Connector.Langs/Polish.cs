/*
 * Supplies the Polish text pack: a fixed display name, plus a freshly built table that maps dotted
 * lookup keys to Polish strings for device alerts, errors, export on/off messages, confirmations,
 * dialog titles and field labels. The class holds no state, so Language and GetLanguage are
 * independent and can be called at any time and in any order. Keys are grouped by their second
 * segment, such as notification, error, literal and title, with per-export groups such as csv and
 * socket. A caller picks a string by passing the whole dotted key, and each GetLanguage call hands
 * back its own separate dictionary.
 */
using System.Collections.Generic;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// Implements ILanguage with no fields and no constructor logic, so every instance behaves the
    /// same and instances can be created or dropped freely. Nothing is cached per instance, so each
    /// request for the table rebuilds it from the literal entries below. A new language pack can
    /// follow the same shape: a display name in its own language and a dictionary keyed by the same
    /// dotted strings. A key that is present in one pack but absent from another gives no text for
    /// that other language, so keys added here should also be added to every pack.
    /// </summary>
    public class Polish : ILanguage
    {
        /// <summary>
        /// Display name of this pack, written in Polish rather than in whichever language is
        /// currently active, so a Polish speaker can read it whatever the current setting is. It is
        /// read-only because there is no setter. It is also independent of the table from
        /// GetLanguage, so renaming it changes no lookup key and no translated text.
        /// </summary>
        public string Language
        {
            // The getter has no backing field and computes nothing, so it returns the same literal
            // on every call. C# interns string literals, so repeated reads yield the same string
            // instance and reading it often allocates nothing.
            get
            {
                // Changing this text affects only the name shown for the pack. No entry in the
                // table below refers to it, and the keys keep their fixed dotted form regardless.
                return "Polskie";
            }
        }

        /// <summary>
        /// Builds the full key-to-text table for Polish. Nothing is cached: every call allocates a
        /// new Dictionary holding all entries. A caller that edits the result, by adding, removing
        /// or replacing entries, changes only its own copy and never a later result. Code that
        /// looks up many strings should keep one result rather than call this once per string. The
        /// dictionary uses the default string comparer, which is ordinal and case-sensitive, so a
        /// lookup key must match exactly, including the all-lower-case dotted form used throughout.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // The collection initializer calls Add once per pair, in the order written. Two pairs
            // with the same key would therefore make this method throw ArgumentException every
            // time it runs, and the compiler would not catch it, so every key must stay unique.
            // Values need not be unique: the stop-export confirmations for each export share one
            // sentence under separate keys. A few values, such as CSV, SOCKET and URL, are kept as
            // written rather than translated. For a key not listed, the indexer throws
            // KeyNotFoundException, while TryGetValue returns false.
            return new Dictionary<string, string>()
            {
                {"tsconnector.notification.temperaturalector", "Nadmiar temperatura czytnika" },
                {"tsconnector.notification.temperaturacpu", "Nadmiar temperatura urządzenia" },
                {"tsconnector.notification.temperaturabateria", "Nadmiar temperatura beterii" },
                {"tsconnector.notification.redelectrica", "Urządzenie zostało odłączone z zasilania" },
                {"tsconnector.notification.bateriabaja","Niski poziom baterii" },
                {"tsconnector.notification.antenas", "Anteny są rozłączone" },
                {"tsconnector.notification.sincronizado", "Urządzenie zostało zsynchronizowane" },
                {"tsconnector.notification.remoto.conectado", "Połączenie zdalne aktywne" },
                {"tsconnector.notification.remoto.desconectado", "Połączenie zdalne utracone" },
                {"tsconnector.notification.rebobinado", "Urządzenie zostało skopiowane" },
                {"tsconnector.notification.local.conectado", "Połączenie lokalne z urządzeniem aktywne" },
                {"tsconnector.notification.local.desconectado", "Połączenie z urządzeniem utracone" },
                {"tsconnector.notification.updater.disponible", "Aktualizacje dostępne" },
                {"tsconnector.error.host", "Urządzenie nieosiągalne" },
                {"tsconnector.error.existetimingpoint", "Już istnieje urządzenie z tym IP w tym punkcie pomiarowym" },
                {"tsconnector.error.mismonombretimingpoint", "Już istnieje Punkt pomiarowy z tą samą nazwą" },
                {"tsconnector.error.racetec.carreraactiva", "Nie udało się uzyskać aktywnego biegu z RaceTec" },
                {"tsconnector.error.racetec.nombrecarreraactiva", "Nie udało się uzyskać nazwy aktywnego biegu z RaceTec" },
                {"tsconnector.error.racetec.timingpoint", "Nie udało się uzyskać Punktów pomiarowych z RaceTec" },
                {"tsconnector.error.sindatos", "Brak wymaganych danych" },
                {"tsconnector.error.sinacceso", "Nie można uzyskać dostępu" },
                {"tsconnector.error.puertoocupado", "Wskazany port jest zajęty" },
                {"tsconnector.csv.enable", "Eksport do pliku CSV włączony" },
                {"tsconnector.csv.disable", "Eksport do pliku CSV wyłączony" },
                {"tsconnector.socket.enable", "Eksport do Socket włączony" },
                {"tsconnector.socket.disable", "Eksport do Socket wyłączony" },
                {"tsconnector.racetec.enable", "Eksport do RaceTec włączony" },
                {"tsconnector.racetec.disable", "Eksport do Racetec wyłączony" },
                {"tsconnector.literal.testconnection", "Test połączenia" },
                {"tsconnector.literal.remoto", "Zenvovik" },
                {"tsconnector.literal.racetec", "RaceTec" },
                {"tsconnector.literal.csv", "CSV" },
                {"tsconnector.literal.socket", "SOCKET" },
                {"tsconnector.literal.ip", "Adres IP" },
                {"tsconnector.literal.tp", "Punkt pomiarowy" },
                {"tsconnector.literal.add", "Dodaj" },
                {"tsconnector.literal.accept", "Akceptuj" },
                {"tsconnector.literal.nombre", "Nazwa" },
                {"tsconnector.literal.csvexport", "Eksport do pliku CSV" },
                {"tsconnector.literal.csvdelimitador", "Separator" },
                {"tsconnector.literal.csvcarpeta", "Folder" },
                {"tsconnector.literal.csvarchivo", "Nazwa pliku" },
                {"tsconnector.literal.socketexport", "Eksportuj przez Socket" },
                {"tsconnector.literal.socketport", "Port" },
                {"tsconnector.literal.bbdd", "Baza danych" },
                {"tsconnector.literal.server", "Serwer" },
                {"tsconnector.literal.trustedconn", "Uwierzytelnianie Windows" } ,
                {"tsconnector.literal.user", "Użytkownik" } ,
                {"tsconnector.literal.pass", "Hasło" },
                {"tsconnector.literal.offset", "Offset" },
                {"tsconnector.literal.hours", "Godziny" },
                {"tsconnector.literal.minutes", "Minuty" },
                {"tsconnector.literal.seconds", "Sekundy" },
                {"tsconnector.literal.milliseconds", "Tysięczne" },
                {"tsconnector.literal.forcetp", "Wymuś Punkt pomiarowy" },
                {"tsconnector.literal.datefilter", "Filtruj według daty" },
                {"tsconnector.literal.fromfilter", "Od" },
                {"tsconnector.literal.tofilter", "Do" },
                {"tsconnector.literal.rewind", "Kopiuj" },
                {"tsconnector.literal.access", "Zaloguj się" },
                {"tsconnector.literal.updating", "Aktualizowanie..." },
                {"tsconnector.literal.updatingreset", "Uruchom ponownie program" },
                {"tsconnector.literal.yes", "Tak" },
                {"tsconnector.literal.no", "Nie" },
                {"tsconnector.literal.csvstartconfirm", "Zastosować te ustawienia i rozpocząć eksport?" },
                {"tsconnector.literal.csvstopconfirm", "Jesteś pewien, że chcesz zatrzymać eksport?" },
                {"tsconnector.literal.socketstartconfirm", "Zastosować te ustawienia i rozpocząć eksport?" },
                {"tsconnector.literal.socketstopconfirm", "Jesteś pewien, że chcesz zatrzymać eksport?" },
                {"tsconnector.literal.racetecstartconfirm", "Połączenie z RaceTec udane. Czy zachować to połączenia w konfiguracji i zacząć eksport?" },
                {"tsconnector.literal.racetecstopconfirm", "Jesteś pewien, że chcesz zatrzymać eksport?" },
                {"tsconnector.literal.completed", "ukończone" },
                {"tsconnector.literal.updatecomplete", "Aktualizacja ukończona!" },
                {"tsconnector.literal.updateerror", "Wystąpił błąd podczas aktualizacji" },
                {"tsconnector.literal.updatedetected", "Dostępna jest nowa wersja aplikacji. Aktualizować?" },
                {"tsconnector.literal.remotedisconnect", "Chcesz zakończyć zdalne połączenie?" },
                {"tsconnector.literal.last", "Ostatni" },
                {"tsconnector.literal.readtag", "Odczyty" },
                {"tsconnector.literal.uniquetag", "Unikalne" },
                {"tsconnector.literal.dorsal", "Numery" },
                {"tsconnector.literal.battpower", "Ładowanie" },
                {"tsconnector.literal.tagcpu", "CPU" },
                {"tsconnector.literal.tagrfid", "Czytnik" },
                {"tsconnector.literal.tagbattery", "Bateria" },
                {"tsconnector.literal.abbrvantenna", "Ant." },
                {"tsconnector.literal.rewinds", "Skopiowane" },
                {"tsconnector.literal.lang", "Język" },
                {"tsconnector.literal.device", "urządzenie" },
                {"tsconnector.literal.devices", "urządzenia" },
                {"tsconnector.title.addpoint", "Dodaj urządzenie do Punktu pomiarowego"  },
                {"tsconnector.title.addtimingpoint", "Dodaj Punkt pomiarowy" },
                {"tsconnector.title.csvconfig", "Konfiguracja CSV" },
                {"tsconnector.title.socketconfig", "Konfiguracja SOCKET" },
                {"tsconnector.title.racetecconfig", "Połącz z RaceTec" },
                {"tsconnector.title.rebobinar", "Skopiuj urządzenie" },
                {"tsconnector.title.loginsm", "Zaloguj się z Zenvovik"  },
                {"tsconnector.title.racesm", "Wybierz zawody z Zenvovik" },
                {"tsconnector.title.csvexport", "Eksportuj do CSV" },
                {"tsconnector.title.socketexport", "Eksportuj do SOCKET" },
                {"tsconnector.title.sesion", "Załadować poprzednią sesję?" },
                {"tsconnector.title.racetecexport", "Eksportuj do RaceTec" },
                {"tsconnector.title.update", "Aktualizuj TSConnector" },
                {"tsconnector.title.remote", "Zenvovik" },
                {"tsconnector.title.removetp", "Chcesz usunąć Punkt kontrolny (wraz z urządzeniami)?" },
                {"tsconnector.title.removepoint", "Chesz usunąć to urządzenie?" },
                {"tsconnector.title.ignorepoint", "Chesz lekceważenie to urządzenie?" },
                {"tsconnector.instances.error", "Jest już otwarty inny TsConnector" },
                {"tsconnector.literal.interop", "Połącz się z..." },
                {"tsconnector.literal.export", "Eksportuj do..." },
                {"tsconnector.literal.bannedempty", "Brak ukrytych urządzeń..." },
                {"tsconnector.title.banned", "Ukryte urządzenia" },
                {"tsconnector.title.discoveries", "Ukryte urządzenia" },
                {"tsconnector.literal.timingpointempty", "Brak punktów kontrolnych" },
                {"tsconnector.error.cronometrar.carreraactiva", "Nie udało się uzyskać aktywnego biegu z Cronometrar" },
                {"tsconnector.error.cronometrar.nombrecarreraactiva", "Nie udało się uzyskać nazwy aktywnego biegu z Cronometrar" },
                {"tsconnector.cronometrar.enable", "Eksport do Cronometrar włączony" },
                {"tsconnector.cronometrar.disable", "Eksport do Cronometrar wyłączony" },
                {"tsconnector.literal.cronometrar", "Cronometrar" },
                {"tsconnector.literal.cronometrarstartconfirm", "Połączenie z Cronometrar udane. Czy zachować to połączenia w konfiguracji i zacząć eksport?" },
                {"tsconnector.literal.cronometrarstopconfirm", "Jesteś pewien, że chcesz zatrzymać eksport?" },
                {"tsconnector.title.cronometrarconfig", "Połącz z Cronometrar" },
                {"tsconnector.title.cronometrarexport", "Eksportuj do Cronometrar" },
                {"tsconnector.literal.connectionstring", "Ciąg połączenia" },
                {"tsconnector.notification.readerpower","Niski poziom naładowania czytnika rfid TsPortable" },
                {"tsconnector.notification.devicepower","Niski poziom naładowania baterii TSP" },
                {"tsconnector.notification.devicenetwork","Zasięg połączenia jest bardzo niski" },
                {"tsconnector.literal.networklevel", "rangi" },
                {"tsconnector.literal.networktype", "sieć" },
                {"tsconnector.literal.readerpower", "RFID" },
                {"tsconnector.literal.devicepower", "TSP" },
                {"tsconnector.title.quitconfirm", "Czy na pewno chcesz zamknąć sesję TsConnector?" },
                { "tsconnector.literal.tsrex.tagloop", "Nadajnik" },
                { "tsconnector.literal.tsrex.tagoperationmode", "Tryb" },
                { "tsconnector.literal.tsrex.operationmode.active", "Aktywny" },
                { "tsconnector.literal.tsrex.operationmode.broadcast", "Transmisja" },
                { "tsconnector.literal.tsrex.tsstatus.shutdown", "Wyłączenie" },
                { "tsconnector.literal.tsrex.tsstatus.ok", "OK" },
                { "tsconnector.literal.tsrex.tsstatus.temperatureprewarning", "Alert o wysokiej temperaturze" },
                { "tsconnector.literal.tsrex.tsstatus.overtemperature", "Alert o przekroczeniu temperatury" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvd", "Niskie napięcie transmisji" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvs", "Niskie napięcie zasilania" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1", "Nadmiar prądu na wyjściu 1" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2", "Nadmiar prądu na wyjściu 2" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3", "Nadmiar prądu na wyjściu 3" },
                { "tsconnector.title.movepoint", "Chcesz przenieść urządzenie z punktu kontrolnego?" },
                { "tsconnector.error.moveremotepoint", "Urządzenia podłączone zdalnie nie mogą zmieniać przypisanego punktu kontrolnego" },
                { "tsconnector.error.movepoint.isrewind", "Urządzenie w trakcie rewind nie może zmienić punktu kontrolnego" },
                { "tsconnector.literal.racelistempty", "Brak biegów w Zenvovik?" },
                { "tsconnector.literal.copernico", "Copernico" },
                { "tsconnector.title.copernicoconfig", "Konfiguracja Copernico" },
                { "tsconnector.title.copernicoexport", "Eksportuj do Copernico" },
                {"tsconnector.literal.copernicoexport", "Eksportuj do Copernico" },
                { "tsconnector.literal.copernicourl", "URL" },
                {"tsconnector.literal.copernicostartconfirm", "Zastosować te ustawienia i rozpocząć eksport?" },
                {"tsconnector.literal.copernicostopconfirm", "Jesteś pewien, że chcesz zatrzymać eksport?" },
                {"tsconnector.error.badcopernicourl", "Nieprawidłowy lub nieosiągalny adres URL" },
                { "tsconnector.literal.waves", "Starty" },
                { "tsconnector.literal.filtertypetwo", "Nie eksportuj odczyty typu 1" },
                { "tsconnector.literal.exportalphanumeric", "Eksportuj chipy alfanumeryczne" },
                { "tsconnector.literal.racetecwaveschip", "Chipowy dla starty" },
                { "tsconnector.literal.chipbatteries", "Baterie chipów" },
                { "tsconnector.literal.chipbatteriescopy", "Skopiuj tabelę" }
            };
        }
    }
}
