/*
 * A stand-in for the Swagger library used by the web server: builders for each API version's info
 * block (title, contact, license, terms of service).
 */
using System;
using System.Collections.Generic;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    public class VersionInfoBuilder
    {
        internal IDictionary<string, Info> Versions { get; } = new Dictionary<string, Info>();

        public InfoBuilder Version(string version, string title)
        {
            var info = new Info { version = version, title = title };
            Versions[version] = info;

            return new InfoBuilder(info);
        }
    }

    /// <summary>
    /// Unlike Swashbuckle's InfoBuilder, this stub has no Description setter, so an info block here
    /// carries only version, title, contact, license and terms of service.
    /// </summary>
    public class InfoBuilder
    {
        private readonly Info _info;

        internal InfoBuilder(Info info)
        {
            _info = info;
        }

        public InfoBuilder Contact(Action<ContactBuilder> configure)
        {
            _info.contact = new Contact();
            configure(new ContactBuilder(_info.contact));

            return this;
        }

        public InfoBuilder License(Action<LicenseBuilder> configure)
        {
            _info.license = new License();
            configure(new LicenseBuilder(_info.license));

            return this;
        }

        public InfoBuilder TermsOfService(string termsOfService)
        {
            _info.termsOfService = termsOfService;

            return this;
        }
    }

    /// <summary>
    /// Unlike Swashbuckle's ContactBuilder, which can also set a contact URL, this stub sets only
    /// the name and email.
    /// </summary>
    public class ContactBuilder
    {
        private readonly Contact _contact;

        internal ContactBuilder(Contact contact)
        {
            _contact = contact;
        }

        public ContactBuilder Name(string name)
        {
            _contact.name = name;

            return this;
        }

        public ContactBuilder Email(string email)
        {
            _contact.email = email;

            return this;
        }
    }

    public class LicenseBuilder
    {
        private readonly License _license;

        internal LicenseBuilder(License license)
        {
            _license = license;
        }

        public LicenseBuilder Name(string name)
        {
            _license.name = name;

            return this;
        }

        public LicenseBuilder Url(string url)
        {
            _license.url = url;

            return this;
        }
    }
}
