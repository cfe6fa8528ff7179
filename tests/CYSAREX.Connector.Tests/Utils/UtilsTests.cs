/*
 * Tests the shared utility helpers. Five symmetric ciphers must round trip a string with a
 * non-ASCII letter. SequenceManager must join values into ranges and report gaps counted from 1,
 * also under concurrent adds. CommandHelper must return both output streams of a shell command.
 * ConfigHelper, MultilangHelper and each language's texts are checked for how they choose and
 * return values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CYSAREX.Connector.Langs;
using CYSAREX.Utils.Command;
using CYSAREX.Utils.Config;
using CYSAREX.Utils.Cypher;
using CYSAREX.Utils.Multilang;
using CYSAREX.Utils.Sequencer;
using Xunit;

namespace CYSAREX.Connector.Tests.Utils
{
    public class UtilsTests
    {
        [Fact]
        public void CiphersRoundTrip()
        {
            var ciphers = new (Func<string, string> Encrypt, Func<string, string> Decrypt)[]
            {
                (Aes.Encrypt, Aes.Decrypt), (Des.Encrypt, Des.Decrypt), (Rc2.Encrypt, Rc2.Decrypt),
                (Rijndael.Encrypt, Rijndael.Decrypt), (TripleDes.Encrypt, TripleDes.Decrypt)
            };
            foreach (var (encrypt, decrypt) in ciphers)
            {
                var encrypted = encrypt("chip 1234 ñ");
                Assert.NotEqual("chip 1234 ñ", encrypted);
                // The ciphertext must differ from the input and decrypt back to it exactly,
                // including the ñ.
                Assert.Equal("chip 1234 ñ", decrypt(encrypted));
            }
        }

        [Fact]
        public void SequencerJoinsRangesAndReportsGaps()
        {
            var manager = new SequenceManager();
            foreach (var value in new long[] { 3, 4, 5, 8, 9, 5, 12 })
                manager.AddValue(value);

            // The values form ranges 3 to 5, 8 to 9 and 12; the repeated 5 is not counted, so the
            // total is 6.
            Assert.Equal(new long[] { 3, 2, 1 }, manager.GetSequencesRank());
            Assert.Equal(6, manager.GetTotalRank());
            var gaps = manager.GetSequenceClears().Select(x => (x.Skip, x.Take)).ToList();
            // Gaps count from 1: skip 0 take 2 covers 1 and 2, then 6 and 7, then 10 and 11.
            Assert.Equal(new[] { (0L, 2L), (5L, 2L), (9L, 2L) }, gaps);

            manager.AddValue(6);
            manager.AddValue(7);
            // 6 and 7 fill the middle gap and join 3 to 9 into one range of 7.
            Assert.Equal(new long[] { 7, 1 }, manager.GetSequencesRank());
            Assert.True(manager.ContainsValue(9));
            Assert.False(manager.ContainsValue(10));
        }

        [Fact]
        public void SequencerKeepsEachValueAddedFromSeveralThreads()
        {
            var manager = new SequenceManager();
            Parallel.For(0, 4, thread =>
            {
                // Thread t adds t+1, t+5 and so on, so the four threads together add each value
                // from 1 to 12000 exactly once.
                for (long value = thread + 1; value <= 12000; value += 4)
                    manager.AddValue(value);
            });

            // An add lost under contention would leave a gap and split this single range.
            Assert.Equal(new long[] { 12000 }, manager.GetSequencesRank());
        }

        [Fact]
        public void CommandFillingStandardErrorEnds()
        {
            // The command writes 200000 bytes to standard error before printing done. A child that
            // fills a pipe nobody reads blocks, so the call runs in a task with a timeout.
            var run = Task.Run(() => CommandHelper.ExecWithOutput("head -c 200000 /dev/zero >&2; echo done", out var error) + error.Length);

            Assert.True(run.Wait(20000), "the command ends");
            // Standard output with its newline, followed by the length of the captured error text.
            Assert.Equal("done\n200000", run.Result);
        }

        [Fact]
        public void ConfigHelperReadsAppSettingsBeforeDefaults()
        {
            ConfigHelper.SetConfigValue("ping.servers", "8.8.8.8");
            // The app settings value wins over the one set here, so a set default applies only to
            // keys without a setting.
            Assert.Equal("127.0.0.1", ConfigHelper.GetConfigValue("ping.servers"));

            ConfigHelper.SetConfigValue("tests.only.default", "default");
            Assert.Equal("default", ConfigHelper.GetConfigValue("tests.only.default"));
            // Passing true replaces the value already held.
            ConfigHelper.SetConfigValue("tests.only.default", "forced", true);
            Assert.Equal("forced", ConfigHelper.GetConfigValue("tests.only.default"));
            // A key that was never set reads as an empty string.
            Assert.Equal(string.Empty, ConfigHelper.GetConfigValue("tests.only.missing"));
        }

        [Fact]
        public void MultilangHelperOffersSupportedLanguagesAndMarksUnknownKeys()
        {
            // The started connector adds the languages itself, so the list is left empty again.
            MultilangHelper.ClearSupportedLanguage();
            MultilangHelper.AddSupportedLanguage(new English());
            MultilangHelper.AddSupportedLanguage(new Spanish());

            // Adding a language already in the list throws, and so does choosing a code that is
            // not in it.
            Assert.Throws<Exception>(() => MultilangHelper.AddSupportedLanguage(new English()));
            Assert.Throws<Exception>(() => MultilangHelper.SetCurrentLanguage("xx"));

            MultilangHelper.SetCurrentLanguage(new Spanish().Language);
            Assert.Equal(new Spanish().GetLanguage()["tsconnector.literal.filtertypetwo"], MultilangHelper.GetValue("tsconnector.literal.filtertypetwo"));
            // A key missing from the current language comes back as a marker that names the key.
            Assert.Equal("[Resource not found 'tests.unknown']", MultilangHelper.GetValue("tests.unknown"));
            MultilangHelper.ClearSupportedLanguage();
        }

        [Fact]
        public void LanguagesNameEachDeviceStatusByItsOwnText()
        {
            foreach (var values in new ILanguage[] { new English(), new Spanish(), new French(), new Portuguese(), new Polish(), new Russian() }.Select(x => x.GetLanguage()))
            {
                // Each of the three over-current texts must end with its output number, so the
                // outputs are told apart.
                for (var output = 1; output <= 3; output++)
                    Assert.EndsWith(output.ToString(), values["tsconnector.literal.tsrex.tsstatus.overcurrentonoutput" + output]);
                // Texts for unrelated keys must differ in every language.
                Assert.NotEqual(values["tsconnector.title.movepoint"], values["tsconnector.literal.tsrex.tsstatus.shutdown"]);
                Assert.NotEqual(values["tsconnector.error.moveremotepoint"], values["tsconnector.literal.tsrex.tsstatus.ok"]);
            }
        }
    }
}
