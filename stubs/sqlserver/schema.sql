-- Schema of the SQL Server stand-in (tds_server.py): the tables that the Racetec and Cronometrar
-- exporters name, one section per database. A line "-- database: Name" starts the section of the
-- database Name; the server creates Name.sqlite in its data folder from that section (run by
-- SQLite, which takes these SQL Server type names by affinity). A column declared DATETIME is
-- stored as text 'yyyy-mm-dd hh:mm:ss.fff' and answered as a SQL Server DATETIME.

-- database: RtSys
CREATE TABLE Config (SettingName NVARCHAR(100), FieldValue NVARCHAR(4000));
CREATE TABLE Race (RaceId INT, RaceName NVARCHAR(200));

-- database: Racetec
CREATE TABLE EventSplit (RaceId INT, TimerName NVARCHAR(100), SplitOrder INT);
CREATE TABLE ChipTime (ChipCode NVARCHAR(50), ChipTime DATETIME, TimingPoint NVARCHAR(100), RaceId INT,
                       AntennaNo INT, Reader NVARCHAR(100));

-- database: Cronometrar
CREATE TABLE Events (EventId INT, Name NVARCHAR(200), Active BIT);
CREATE TABLE EventsReadsRaw (EventId INT, TagId NVARCHAR(50), ImportId NVARCHAR(100), Milliseconds INT,
                             Time NVARCHAR(6), Date NVARCHAR(6), Antenna NVARCHAR(2), ReadKey NVARCHAR(100),
                             RecordType INT, Line INT, ReadRawId NVARCHAR(36), IsValid BIT, Calculated BIT,
                             Seen NVARCHAR(2), Comments NVARCHAR(4000));
