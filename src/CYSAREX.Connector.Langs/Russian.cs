/*
 * Supplies the Russian text pack: a fixed display name in Russian, and a table that maps the
 * dotted lookup keys to Russian strings for device alerts, errors, export on/off messages,
 * confirmations, dialog titles and labels. It follows the same two-member shape as the Polish pack
 * in this namespace. The keys are the contract between packs, so the same key must be used here
 * for the same message. The class keeps no state, so callers may read Language and call
 * GetLanguage in any order, as often as needed. Each call yields an independent dictionary.
 */
using System.Collections.Generic;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Langs
{
    /// <summary>
    /// A stateless ILanguage implementation with no fields and no constructor work, so any two
    /// instances give equal results and none needs disposing. Because it stores nothing between
    /// calls, the translation table below is rebuilt on every request rather than loaded once. When
    /// adding a key to the application, add a matching entry here with identical spelling and case.
    /// A key that exists in another pack but is absent here has no Russian text to return.
    /// </summary>
    public class Russian : ILanguage
    {
        /// <summary>
        /// Name that identifies this pack, given in Russian itself rather than in the active
        /// language, so Russian speakers can read it under any setting. The property is read-only.
        /// It has no tie to the keys in the table, so editing it does not change how any string is
        /// looked up.
        /// </summary>
        public string Language
        {
            // Returns a string literal directly, with no backing field or computation. Interned
            // literals mean every read returns the same instance, so the property can be read
            // repeatedly with no allocation.
            get
            {
                // Only the displayed name of the pack depends on this text; none of the table
                // entries below reference it.
                return "Русский";
            }
        }

        /// <summary>
        /// Produces the complete Russian key-to-text table. A new Dictionary is allocated on every
        /// call, so mutating a returned dictionary never leaks into later calls or into other
        /// callers. Repeated lookups are cheaper against one kept result than against a fresh table
        /// each time. Lookups use the default ordinal, case-sensitive string comparison, so a key
        /// written with different case or spacing is treated as a different key and finds nothing.
        /// </summary>
        public Dictionary<string, string> GetLanguage()
        {
            // Each pair is passed to Add in the order written, so a repeated key would throw
            // ArgumentException at run time on every call, not at compile time, and keys must
            // therefore stay unique. Values may repeat freely. For example, the keys for low
            // battery, reader power and device power all map to the same sentence, and several
            // stop-export confirmations share one text. Some values stay in Latin script
            // unchanged, such as CSV, SOCKET, CPU, RFID, TSP, URL and OK. For an absent key, the
            // indexer throws KeyNotFoundException while TryGetValue returns false, and no code
            // should depend on Dictionary enumeration order.
            return new Dictionary<string, string>()
            {
                {"tsconnector.notification.temperaturalector", "Превышение температуры в считывателе устройства" },
                {"tsconnector.notification.temperaturacpu", "Превышение температуры в устройстве" },
                {"tsconnector.notification.temperaturabateria", "Превышение температры в аккумуляторе устройства" },
                {"tsconnector.notification.redelectrica", "Устройство было отсоединено от сети" },
                {"tsconnector.notification.bateriabaja","Низкий заряд аккумулятора" },
                {"tsconnector.notification.antenas", "Разъединенные антенны у устройства" },
                {"tsconnector.notification.sincronizado", "Устройство было синхронизировано" },
                {"tsconnector.notification.remoto.conectado", "Удаленная связь установлена" },
                {"tsconnector.notification.remoto.desconectado", "Удаленная связь потеряна" },
                {"tsconnector.notification.rebobinado", "Устройство осуществило перемотку" },
                {"tsconnector.notification.local.conectado", "Локальная связь с устройством установлена" },
                {"tsconnector.notification.local.desconectado", "Связь с устройством потеряна" },
                {"tsconnector.notification.updater.disponible", "Обновление доступно" },
                {"tsconnector.error.host", "Устройство недоступно" },
                {"tsconnector.error.existetimingpoint", "Устройство с таким ip в данной timingpoint уже существует" },
                {"tsconnector.error.mismonombretimingpoint", "TimingPoint с таким названием уже существует" },
                {"tsconnector.error.racetec.carreraactiva", "Ошибка при получении активного соревнования из Racetec" },
                {"tsconnector.error.racetec.nombrecarreraactiva", "Ошибка при получении названия активного соревнования из Racetec" },
                {"tsconnector.error.racetec.timingpoint", "Ошибка при получении TimingPoints из Racetec" },
                {"tsconnector.error.sindatos", "Не хватает обязательных данных" },
                {"tsconnector.error.sinacceso", "Доступ невозможен" },
                {"tsconnector.error.puertoocupado", "Указанный порт занят" },
                {"tsconnector.csv.enable", "Экспорт в CSV активирован" },
                {"tsconnector.csv.disable", "Экспорт в CSV деактивирован" },
                {"tsconnector.socket.enable", "Экспорт через Socket активирован" },
                {"tsconnector.socket.disable", "Экспорт через Socket деактивирован" },
                {"tsconnector.racetec.enable", "Экспорт в Racetec активирован" },
                {"tsconnector.racetec.disable", "Экспорт в Racetec деактивирован" },
                {"tsconnector.literal.testconnection", "Проверить соединение" },
                {"tsconnector.literal.remoto", "Zenvovik" },
                {"tsconnector.literal.racetec", "Racetec" },
                {"tsconnector.literal.csv", "CSV" },
                {"tsconnector.literal.socket", "SOCKET" },
                {"tsconnector.literal.ip", "Адрес IP" },
                {"tsconnector.literal.tp", "TimingPoint" },
                {"tsconnector.literal.add", "Добавить" },
                {"tsconnector.literal.accept", "Согласен" },
                {"tsconnector.literal.nombre", "Название" },
                {"tsconnector.literal.csvexport", "Экспортировать в CSV" },
                {"tsconnector.literal.csvdelimitador", "Ограничитель" },
                {"tsconnector.literal.csvcarpeta", "Папка" },
                {"tsconnector.literal.csvarchivo", "Название файла" },
                {"tsconnector.literal.socketexport", "Экспортировать через Socket" },
                {"tsconnector.literal.socketport", "Порт" },
                {"tsconnector.literal.bbdd", "База данных" },
                {"tsconnector.literal.server", "Сервер" },
                {"tsconnector.literal.trustedconn", "Удостоверение лицензии Windows" } ,
                {"tsconnector.literal.user", "Пользователь" } ,
                {"tsconnector.literal.pass", "Пароль" },
                {"tsconnector.literal.offset", "Компенсация" },
                {"tsconnector.literal.hours", "Часы" },
                {"tsconnector.literal.minutes", "Минуты" },
                {"tsconnector.literal.seconds", "Секунды" },
                {"tsconnector.literal.milliseconds", "Милисекунды" },
                {"tsconnector.literal.forcetp", "Форсировать TimingPoint" },
                {"tsconnector.literal.datefilter", "Фильтровать по датам" },
                {"tsconnector.literal.fromfilter", "С" },
                {"tsconnector.literal.tofilter", "До" },
                {"tsconnector.literal.rewind", "Перемотать" },
                {"tsconnector.literal.access", "Войти" },
                {"tsconnector.literal.updating", "Идет обновление..." },
                {"tsconnector.literal.updatingreset", "Перезапустить приложение" },
                {"tsconnector.literal.yes", "Да" },
                {"tsconnector.literal.no", "Нет" },
                {"tsconnector.literal.csvstartconfirm", "Использовать данные настройки и начать экспорт?" },
                {"tsconnector.literal.csvstopconfirm", "Вы уверены, что хотите остановить экспорт?" },
                {"tsconnector.literal.socketstartconfirm", "спользовать данные настройки и начать экспорт?" },
                {"tsconnector.literal.socketstopconfirm", "Вы уверены, что хотите остановить экспорт?" },
                {"tsconnector.literal.racetecstartconfirm", "Соединение с Racetec успешно установлено.Сохранить данную цепочку соединения в настройках и начать экспорт?" },
                {"tsconnector.literal.racetecstopconfirm", "Вы уверены, что хотите остановить экспорт?" },
                {"tsconnector.literal.completed", "завершен" },
                {"tsconnector.literal.updatecomplete", "Обновление завершено!" },
                {"tsconnector.literal.updateerror", "Во время обновления возникла ошибка" },
                {"tsconnector.literal.updatedetected", "Новая версия приложения уже доступна. Обновить?" },
                {"tsconnector.literal.remotedisconnect", "Вы уверены, что хотите завершить удаленное соединение?" },
                {"tsconnector.literal.last", "Последнее" },
                {"tsconnector.literal.readtag", "Считывания" },
                {"tsconnector.literal.uniquetag", "Уникальные" },
                {"tsconnector.literal.dorsal", "нагр.номера" },
                {"tsconnector.literal.battpower", "Заряд" },
                {"tsconnector.literal.tagcpu", "CPU" },
                {"tsconnector.literal.tagrfid", "RFID" },
                {"tsconnector.literal.tagbattery", "Акк." },
                {"tsconnector.literal.abbrvantenna", "Пред." },
                {"tsconnector.literal.rewinds", "Перемотанные" },
                {"tsconnector.literal.lang", "Язык" } ,
                {"tsconnector.literal.device", "устойство" } ,
                {"tsconnector.literal.devices", "устройства" },
                {"tsconnector.title.addpoint", "Добавить устройство к TimingPoint"  },
                {"tsconnector.title.addtimingpoint", "Добавить TimingPoint" },
                {"tsconnector.title.csvconfig", "Настройки CSV" },
                {"tsconnector.title.socketconfig", "Настройки SOCKET" },
                {"tsconnector.title.racetecconfig", "Соединить с Racetec" },
                {"tsconnector.title.rebobinar", "Совершить перемотку устройства" },
                {"tsconnector.title.loginsm", "Войти с Zenvovik"  },
                {"tsconnector.title.racesm", "Выбрать соревнование из Zenvovik" },
                {"tsconnector.title.csvexport", "Экспортировать в CSV" },
                {"tsconnector.title.socketexport", "Экспортировать в SOCKET" },
                {"tsconnector.title.sesion", "Загрузить предыдущий сеанс?" },
                {"tsconnector.title.racetecexport", "Экспортировать в Racetec" },
                {"tsconnector.title.update", "Обновить TsConnector" },
                {"tsconnector.title.remote", "Zenvovik" },
                {"tsconnector.title.removetp", "Хотите удалить этот TimingPoint (и его устройства)?" },
                {"tsconnector.title.removepoint", "Хотите удалить это устройство?" },
                {"tsconnector.title.ignorepoint", "Хотите скрыть это устройство?" },
                {"tsconnector.instances.error", "Одновременно открыт еще один TsConnector" },
                {"tsconnector.literal.interop", "Соединить с..." },
                {"tsconnector.literal.export", "Экспортировать в..." },
                {"tsconnector.literal.bannedempty", "Больше нет скрытых устройств..." },
                {"tsconnector.title.banned", "Скрытые устройства" } ,
                {"tsconnector.title.discoveries", "Устройства в сети" }  ,
                {"tsconnector.literal.timingpointempty", "Не существует ни одного TimingPoint" } ,
                {"tsconnector.error.cronometrar.carreraactiva", "Ошибка при получении активного соревнования из Cronometrar" },
                {"tsconnector.error.cronometrar.nombrecarreraactiva", "Ошибка при получении названия активного соревнования из Cronometrar" },
                {"tsconnector.cronometrar.enable", "Экспорт в Cronometrar активирован" },
                {"tsconnector.cronometrar.disable", "Экспорт в Cronometrar деактивирован" },
                {"tsconnector.literal.cronometrar", "Cronometrar" },
                {"tsconnector.literal.cronometrarstartconfirm", "Соединение с Cronometrar успешно установлено.Сохранить данную цепочку соединения в настройках и начать экспорт?" },
                {"tsconnector.literal.cronometrarstopconfirm", "Вы уверены, что хотите остановить экспорт?" },
                {"tsconnector.title.cronometrarconfig", "Соединить с Cronometrar" },
                {"tsconnector.title.cronometrarexport", "Экспортировать в Cronometrar" },
                {"tsconnector.literal.connectionstring", "Cтрока подключения" },
                {"tsconnector.notification.readerpower","Низкий заряд аккумулятора" },
                {"tsconnector.notification.devicepower","Низкий заряд аккумулятора" },
                {"tsconnector.notification.devicenetwork","Покрытие соединения очень низкое" },
                {"tsconnector.literal.networklevel", "покрытие" },
                {"tsconnector.literal.networktype", "связь" },
                {"tsconnector.literal.readerpower", "RFID" },
                {"tsconnector.literal.devicepower", "TSP" },
                {"tsconnector.title.quitconfirm", "Вы действительно хотите завершить сеанс в TsConnector?" },
                { "tsconnector.literal.tsrex.tagloop", "Передатчик" },
                { "tsconnector.literal.tsrex.tagoperationmode", "Режим" },
                { "tsconnector.literal.tsrex.operationmode.active", "Активный" },
                { "tsconnector.literal.tsrex.operationmode.broadcast", "Broadcast" },
                { "tsconnector.literal.tsrex.tsstatus.shutdown", "Выключение" },
                { "tsconnector.literal.tsrex.tsstatus.ok", "OK" },
                { "tsconnector.literal.tsrex.tsstatus.temperatureprewarning", "Предостережние о повышающейся температуре" },
                { "tsconnector.literal.tsrex.tsstatus.overtemperature", "Внимание, высокая температура" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvd", "Низкое напряжение передачи" },
                { "tsconnector.literal.tsrex.tsstatus.undervoltageatvs", "Низкое напряжение питания" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1", "Избыточный ток на выводе 1" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2", "Избыточный ток на выводе 2" },
                { "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3", "Избыточный ток на выводе 3" },
                { "tsconnector.title.movepoint", "Вы хотите переместить устройство из TimingPoint?" },
                { "tsconnector.error.moveremotepoint", "Удаленные устройства не могут быть перемещены из TimingPoint" },
                { "tsconnector.error.movepoint.isrewind", "Устройство в режиме rewind не может быть перемещено из TimingPoint" },
                { "tsconnector.literal.racelistempty", "Нет соревнований в Zenvovik?" },
                { "tsconnector.literal.copernico", "Copernico" },
                { "tsconnector.title.copernicoconfig", "Настройки Copernico" },
                { "tsconnector.title.copernicoexport", "Экспортировать в Copernico" },
                {"tsconnector.literal.copernicoexport", "Экспортировать в Copernico" },
                { "tsconnector.literal.copernicourl", "URL" },
                {"tsconnector.literal.copernicostartconfirm", "Использовать данные настройки и начать экспорт?" },
                {"tsconnector.literal.copernicostopconfirm", "Вы уверены что хотите остановить экспорт?" },
                {"tsconnector.error.badcopernicourl", "Неверный или недоступный URL" },
                { "tsconnector.literal.waves", "Стартовые группы" },
                { "tsconnector.literal.filtertypetwo", "Не экспортировать чтения типа 1" },
                { "tsconnector.literal.exportalphanumeric", "Экспортировать буквенно-цифровые чипы" },
                { "tsconnector.literal.racetecwaveschip", "Чип для выходов" },
                { "tsconnector.literal.chipbatteries", "Батареи для чипов" },
                { "tsconnector.literal.chipbatteriescopy", "Копировать таблицу" }
            };
        }
    }
}
