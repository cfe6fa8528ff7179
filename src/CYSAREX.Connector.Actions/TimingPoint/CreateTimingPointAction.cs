/*
 * Creates a timing point after checking that its name is unique. The check ignores case and
 * follows the current culture. A duplicate name throws an ActionException with the localized "same
 * name" message, and other actions compare against that exact text. Otherwise the new entity is
 * stored through the timing point manager and returned.
 */
using System;
using System.Linq;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Actions.TimingPoint
{
    public class CreateTimingPointActionFactory : BaseActionWithArgumentAndResponseManager<CreateTimingPointAction, CreateTimingPointActionArgument, TimingPointEntity>
    {
    }

    public class CreateTimingPointActionArgument
    {
        public TimingPointEntity.TimingPointType Type { get; }
        public string Name { get; }

        /// <summary>
        /// If no type is given, the point is Manual.
        /// </summary>
        public CreateTimingPointActionArgument(string name, TimingPointEntity.TimingPointType type = TimingPointEntity.TimingPointType.Manual)
        {
            Type = type;
            Name = name;
        }
    }

    public class CreateTimingPointAction : IActionWithArgumentAndResponse<CreateTimingPointActionArgument, TimingPointEntity>
    {
        public TimingPointEntity Execute(CreateTimingPointActionArgument timingPointData)
        {
            // With this comparison, "Finish" and "finish" count as the same name, so the second of
            // them is rejected.
            var timingPointAlreadyExist = TimingPointManagerFactory.GetManager().GetTimingPointsByFilter(x =>
                    string.Equals(x.Name, timingPointData.Name,
                        StringComparison.CurrentCultureIgnoreCase
                    )
                )
                .Any();

            // OpenRacetecAction recognizes a duplicate by matching this exact localized text, so
            // changing the key or the text changes how it behaves.
            if (timingPointAlreadyExist)
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.mismonombretimingpoint"));

            // The entity is returned as it was built, and it is the same object handed to Create.
            var timingPoint = new TimingPointEntity(timingPointData.Type, timingPointData.Name);
            TimingPointManagerFactory.GetManager().Create(timingPoint);

            return timingPoint;
        }
    }
}
