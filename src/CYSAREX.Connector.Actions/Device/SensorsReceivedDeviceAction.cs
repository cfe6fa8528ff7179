/*
 * Turns one batch of raw sensor readings into a status summary for a device. Execute picks a
 * parser from the device kind. Each parser fills a new status object, checking for each known key
 * before it reads it, and sets alert flags by comparing readings with configured limits. Missing
 * keys leave their part of the summary empty. The finished summary is handed to the device once,
 * at the end. The portable parser also compares each reading with the battery status the device
 * already holds, so its alerts depend on the order in which readings arrive.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Parameters;
using System.Collections.Generic;

namespace CYSAREX.Connector.Actions.Device
{
    public class SensorsReceivedDeviceActionFactory : BaseActionWithArgumentManager<SensorsReceivedDeviceAction, SensorsReceivedDeviceActionArguments>
    {
    }

    /// <summary>
    /// Pairs a reading batch with the device it came from. The constructor stores both references
    /// without checking them.
    /// </summary>
    public class SensorsReceivedDeviceActionArguments
    {
        public StatusResumeTsModel Sensors { get; }
        public DeviceEntity Device { get; }

        public SensorsReceivedDeviceActionArguments(StatusResumeTsModel sensors, DeviceEntity device)
        {
            Sensors = sensors;
            Device = device;
        }
    }

    /// <summary>
    /// Stateless; the parsers are static, so one shared instance can serve every caller.
    /// </summary>
    public class SensorsReceivedDeviceAction : IActionWithArgument<SensorsReceivedDeviceActionArguments>
    {
        public void Execute(SensorsReceivedDeviceActionArguments sensorsData)
        {
            // A reading with no device is dropped silently.
            if (sensorsData.Device == null)
            {
                return;
            }

            // The first matching flag wins, checked in the order firmware, portable, rex. A device
            // with none of these flags gets no status update.
            if (sensorsData.Device.IsTsFirmware)
            {
                TsFirmwareSensors(sensorsData.Sensors, sensorsData.Device);
            }
            else if (sensorsData.Device.IsTsPortable)
            {
                TsPortableSensors(sensorsData.Sensors, sensorsData.Device);
            }
            else if (sensorsData.Device.IsTsRex)
            {
                TsRexSensors(sensorsData.Sensors, sensorsData.Device);
            }
        }

        /// <summary>
        /// Parses firmware readings. Temperatures are stored under "cpu", "rfid" and "battery", and
        /// the battery under "battpower".
        /// </summary>
        private static void TsFirmwareSensors(StatusResumeTsModel sensors, DeviceEntity device)
        {
            if (device == null)
            {
                return;
            }

            // Starts from an empty summary, so values from earlier readings are not carried into
            // it.
            var deviceStatusInfo = new DeviceEntityStatusResume();

            if (sensors.Status.ContainsKey("tempCpu"))
            {
                var tempStatus = sensors.GetNumericStatus("tempCpu");
                // A strictly greater reading raises the alert. With a limit of 80, a reading of 80
                // does not alert and 81 does.
                var tempCpuAlert = tempStatus > TsConnectorParameters.TsFwAlertaTemperaturaCpuMax;
                deviceStatusInfo.Temperatures.Add("cpu", new DeviceEntityStatusResume.TemperatureInfo
                {
                    Level = tempStatus,
                    Alert = tempCpuAlert
                });
            }

            if (sensors.Status.ContainsKey("tempRfid"))
            {
                var tempStatus = sensors.GetNumericStatus("tempRfid");
                var tempRfidAlert = tempStatus > TsConnectorParameters.TsFwAlertaTemperaturaLectorMax;
                deviceStatusInfo.Temperatures.Add("rfid", new DeviceEntityStatusResume.TemperatureInfo
                {
                    Level = tempStatus,
                    Alert = tempRfidAlert
                });
            }
            
            // The battery reading holds both a charge level and a charging flag; both are copied
            // into the summary.
            if (sensors.Status.ContainsKey("battery"))
            {
                var batteryStatus = sensors.GetBatteryStatus("battery");
                // A strictly lower level raises the alert. With a minimum of 20, a level of 19
                // alerts and 20 does not. Charging does not affect this alert.
                var batteryPowerAlert = batteryStatus.Level < TsConnectorParameters.TsFwAlertaNivelaBateriaMin;
                deviceStatusInfo.Batteries.Add("battpower", new DeviceEntityStatusResume.BatteryInfo
                {
                    Charging = batteryStatus.Charging,
                    Level = batteryStatus.Level,
                    Alert = batteryPowerAlert
                });
            }

            if (sensors.Status.ContainsKey("tempBattery"))
            {
                var tempBatteryStatus = sensors.GetNumericStatus("tempBattery");
                var tempBatteryAlert = tempBatteryStatus > TsConnectorParameters.TsFwAlertaTemperaturaBateriaMax;
                deviceStatusInfo.Temperatures.Add("battery", new DeviceEntityStatusResume.TemperatureInfo
                {
                    Level = tempBatteryStatus,
                    Alert = tempBatteryAlert
                });
            }

            if (sensors.Status.ContainsKey("antennas"))
            {
                var rfidAntennaStatus = sensors.GetRfidAntennaStatus("antennas");
                // Copies only the values of the antenna map; its keys are not kept.
                deviceStatusInfo.Rfid.Antennas.AddRange(rfidAntennaStatus.Values);
            }

            // Optional values; when the key is absent, these summary fields keep their defaults.
            if (sensors.Status.ContainsKey("gpsSync"))
            {
                deviceStatusInfo.GpsSync = sensors.GetBooleanStatus("gpsSync");
            }

            if (sensors.Status.ContainsKey("geolocation"))
            {
                deviceStatusInfo.Geolocation = sensors.GetStringStatus("geolocation");
            }

            // Hands over the finished summary in a single call.
            device.AddDeviceStatusInfo(deviceStatusInfo);
        }

        /// <summary>
        /// Parses rex readings, whose keys carry a "_tsrex_" prefix. They are stored under the same
        /// "cpu", "battery" and "battpower" keys as firmware readings, but use rex-specific limits.
        /// </summary>
        private static void TsRexSensors(StatusResumeTsModel sensors, DeviceEntity device)
        {
            if (device == null)
            {
                return;
            }

            var deviceStatusInfo = new DeviceEntityStatusResume();

            if (sensors.Status.ContainsKey("_tsrex_cputemperature"))
            {
                var tempStatus = sensors.GetNumericStatus("_tsrex_cputemperature");
                // Strictly greater than the rex CPU limit raises the alert.
                var cpuTempAlert = tempStatus > TsConnectorParameters.TsRexAlertaTemperaturaCpuMax;
                deviceStatusInfo.Temperatures.Add("cpu", new DeviceEntityStatusResume.TemperatureInfo
                {
                    Level = tempStatus,
                    Alert = cpuTempAlert
                });
            }
            

            if (sensors.Status.ContainsKey("_tsrex_battery"))
            {
                var batteryStatus = sensors.GetBatteryStatus("_tsrex_battery");
                // Strictly below the rex minimum raises the alert, whether or not the device is
                // charging.
                var batteryPowerAlert = batteryStatus.Level < TsConnectorParameters.TsRexAlertaNivelaBateriaMin;
                deviceStatusInfo.Batteries.Add("battpower", new DeviceEntityStatusResume.BatteryInfo
                {
                    Charging = batteryStatus.Charging,
                    Level = batteryStatus.Level,
                    Alert = batteryPowerAlert
                });
            }

            if (sensors.Status.ContainsKey("_tsrex_batterytemperature"))
            {
                var tempBatteryStatus = sensors.GetNumericStatus("_tsrex_batterytemperature");
                var tempBatteryAlert = tempBatteryStatus > TsConnectorParameters.TsRexAlertaTemperaturaBateriaMax;
                deviceStatusInfo.Temperatures.Add("battery", new DeviceEntityStatusResume.TemperatureInfo
                {
                    Level = tempBatteryStatus,
                    Alert = tempBatteryAlert
                });
            }

            if (sensors.Status.ContainsKey("_tsrex_txstatus"))
            {
                // The numeric reading is cast straight to the enum, so the codes the device sends
                // must match that enum's values.
                deviceStatusInfo.LfLoop.TxStatusCode = (DeviceEntityStatusResume.LfLoopInfo.TsStatusValues)sensors.GetNumericStatus("_tsrex_txstatus");
            }

            if (sensors.Status.ContainsKey("_tsrex_operationmode"))
            {
                // Same direct cast: the operation-mode number maps onto the enum's values.
                deviceStatusInfo.TsRexOperation = (DeviceEntityStatusResume.TsRexOperationMode)sensors.GetNumericStatus("_tsrex_operationmode");
            }

            device.AddDeviceStatusInfo(deviceStatusInfo);
        }

        /// <summary>
        /// Parses portable readings. The raw keys "readerbattery" and "devicebattery" are stored as
        /// "readerpower" and "devicepower". The device's current status is read under those stored
        /// keys, so each alert compares the new reading with the one the device already holds.
        /// </summary>
        private static void TsPortableSensors(StatusResumeTsModel sensors, DeviceEntity device)
        {
            if (device == null)
            {
                return;
            }

            // A new summary; the device's existing status is still readable through
            // device.DeviceStatusInfo until the call at the end.
            var deviceStatusInfo = new DeviceEntityStatusResume();
            
            if (sensors.Status.ContainsKey("readerbattery"))
            {
                var batteryStatus = sensors.GetBatteryStatus("readerbattery");
                // Because && binds tighter than ||, this alerts only when a previous entry exists,
                // the device is not charging now, the level is below the minimum, and either it
                // was charging before or the level has dropped. With a minimum of 20: previous 25
                // and now 18 alerts; previous 15 and now 18 does not; the very first reading never
                // alerts.
                var batteryPowerAlert = device.DeviceStatusInfo.Batteries.ContainsKey("readerpower") && 
                                        !batteryStatus.Charging &&
                                        (device.DeviceStatusInfo.Batteries["readerpower"].Charging.Value && batteryStatus.Level < TsConnectorParameters.TsPMinimumBatteryLevel ||
                                         batteryStatus.Level < device.DeviceStatusInfo.Batteries["readerpower"].Level && batteryStatus.Level < TsConnectorParameters.TsPMinimumBatteryLevel);

                // Stored under "readerpower" so that the next reading's check finds it.
                deviceStatusInfo.Batteries.Add("readerpower", new DeviceEntityStatusResume.BatteryInfo
                {
                    Charging = batteryStatus.Charging,
                    Level = batteryStatus.Level,
                    Alert = batteryPowerAlert
                });
            }

            if (sensors.Status.ContainsKey("devicebattery"))
            {
                var batteryStatus = sensors.GetBatteryStatus("devicebattery");
                // Same rule as the reader battery, applied to the "devicepower" entry.
                var batteryPowerAlert = device.DeviceStatusInfo.Batteries.ContainsKey("devicepower") && 
                                        !batteryStatus.Charging &&
                                        (device.DeviceStatusInfo.Batteries["devicepower"].Charging.Value && batteryStatus.Level < TsConnectorParameters.TsPMinimumBatteryLevel ||
                                         batteryStatus.Level < device.DeviceStatusInfo.Batteries["devicepower"].Level && batteryStatus.Level < TsConnectorParameters.TsPMinimumBatteryLevel);

                deviceStatusInfo.Batteries.Add("devicepower", new DeviceEntityStatusResume.BatteryInfo
                {
                    Charging = batteryStatus.Charging,
                    Level = batteryStatus.Level,
                    Alert = batteryPowerAlert
                });
            }

            // The network type is only recorded when a level is also present.
            if (sensors.Status.ContainsKey("networktype") && sensors.Status.ContainsKey("networklevel"))
            {
                deviceStatusInfo.Network.Type = sensors.GetStringStatus("networktype");
            }
            
            if (sensors.Status.ContainsKey("networklevel"))
            {
                var networkLevel = sensors.GetNumericStatus("networklevel");
                deviceStatusInfo.Network.Level = networkLevel;

                // High is checked first, then Low. With limits of 70 and 30: 70 is High, 30 is
                // Low, and 50 is Med.
                if (networkLevel >= TsConnectorParameters.TsPMinimumGoodNetworkLevel)
                {
                    deviceStatusInfo.Network.Tag = DeviceEntityStatusResume.NetworkInfo.NetworkLevelTags.High;
                }
                else if (networkLevel <= TsConnectorParameters.TsPMinimumPoorNetworkLevel)
                {
                    deviceStatusInfo.Network.Tag = DeviceEntityStatusResume.NetworkInfo.NetworkLevelTags.Low;
                }
                else
                {
                    deviceStatusInfo.Network.Tag = DeviceEntityStatusResume.NetworkInfo.NetworkLevelTags.Med;
                }
            }

            // Everything found above goes to the device together; keys that were absent leave
            // their parts of the summary empty.
            device.AddDeviceStatusInfo(deviceStatusInfo);
        }
    }
}
