/*
 * Stores the interface language and keeps MultilangHelper's current language in step with the
 * saved setting.
 */
using CYSAREX.Connector.Langs;
using CYSAREX.Connector.Providers.LangConfiguration;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Providers.Managers.LangConfiguration
{
  public class LangConfigurationManager : IConfigurationManager<LangConfigurationEntity>
  {
    private static LangConfigurationEntity Value
    {
      get
      {
        var value = LangConfigurationProvider.GetValue();
        // On the first read, or when the saved tag is blank, Spanish is chosen and saved through
        // the setter, which also switches the current language.
        if (string.IsNullOrWhiteSpace(value?.LangTag))
        {
          value = new LangConfigurationEntity
          {
            LangTag = new Spanish().Language
          };
          Value = value;
        }
        return value;
      }
      set
      {
        MultilangHelper.SetCurrentLanguage(value.LangTag);
        // The tag is overwritten with the language MultilangHelper reports as current, so the
        // saved tag matches the active language even when it differs from the one requested.
        value.LangTag = MultilangHelper.GetCurrentLanguage().Language;
        LangConfigurationProvider.SetValue(value);
      }
    }

    public LangConfigurationEntity GetConfiguration()
    {
      return Value;
    }

    public void SetConfiguration(LangConfigurationEntity newConfiguration)
    {
      Value = newConfiguration;
    }
  }
}
