/*
 * Declares the one operation a tag-read reader offers: a filtered page of entities plus the
 * continuation token, fetched with a shared access signature.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using CYSAREX.Azure.Storage.TableStorage;
using static CYSAREX.Connector.Wrappers.CloudStorage.RaceTagReadsProvider;

namespace CYSAREX.Connector.Wrappers.CloudStorage
{
    public interface IRaceTagReadsProvider
    {
        Tuple<List<RaceTagReadsTableEntity>, TableContinuationToken> Rewind(string filter, TableContinuationToken token, TableStorageSharedAccessSignature sharedAccessSignature);
    }
}
