using System;
using Common.Infrastructure.Tools;
using Common.Update.Helpers;
using Common.Update.Models.Interfaces;

namespace Common.Update.Models
{
    public class CheckUpdateModel : UpdateStepModel, ICheckUpdateModel
    {
        private readonly IRequestHelper _requestHelper;
        private readonly IVersionHelper _versionHelper;

        public CheckUpdateModel(IRequestHelper requestHelper, IVersionHelper versionHelper)
        {
            _requestHelper = requestHelper;
            _versionHelper = versionHelper;
        }

        /// <summary>
        /// Asks the server for its version. A newer one than the running one leads to its
        /// description; otherwise the update ends here and null is returned. A server that cannot
        /// be reached, or an answer that is no version, ends it the same way.
        /// </summary>
        public UpdateDescriptionModel CheckUpdate()
        {
            try
            {
                var version = _requestHelper.GetActualVersion();
                if (_versionHelper.IsVersionActual(version))
                {
                    return new UpdateDescriptionModel(version, _requestHelper.GetUpdateDescription(), AppTools.GetName());
                }
            }
            catch (Exception)
            {
            }

            FinishUpdating();
            return null;
        }
    }
}
