-- Seed rows of the SQL Server stand-in (tds_server.py): one race for the exporters to open, run once
-- after schema.sql when a database file is created. Same sections as schema.sql. Change the rows
-- here (then delete the data folder) or in the .sqlite files to try another race; the tests in
-- tests/CYSAREX.Connector.Tests/Connector/ExportersTests.cs expect these rows.

-- database: RtSys
-- RecentRaces is a comma-separated list of race ids, most recent first; the first is the current race.
INSERT INTO Config (SettingName, FieldValue) VALUES ('RecentRaces', '1');
INSERT INTO Race (RaceId, RaceName) VALUES (1, 'Test race');

-- database: Racetec
-- The timing points of race 1, in SplitOrder order.
INSERT INTO EventSplit (RaceId, TimerName, SplitOrder) VALUES (1, 'Start', 1), (1, 'Km 5', 2), (1, 'Finish', 3);

-- database: Cronometrar
INSERT INTO Events (EventId, Name, Active) VALUES (1, 'Test event', 1);
