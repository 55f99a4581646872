/*
 * Reply types from the update server; UpdateApi.GetUpdateInfo deserializes UpdateInfoResult.
 * Strings start empty rather than null, and the bool flags start false, so a reply without
 * HaseNewVersion or CanUpdate stops the update checks. UpdateInfoResultEx adds download details
 * and file lists.
 */
using System.Collections.Generic;

namespace nordeTia.DynamikLight.Models.Result.Update
{

    public class BaseResult
    {
        public UpdateCode Code { get; set; }

        public string Message { get; set; } = "";
    }

    public class UpdateInfoResult : BaseResult
    {
        public bool HaseNewVersion { get; set; }

        public bool CanUpdate { get; set; }

        public bool IsForcedUpdate { get; set; }

        public string NewVersion { get; set; } = "";

        public string NewVersionDescription { get; set; } = "";

        public string AppWebSite { get; set; } = "";
    }

    public class UpdateInfoResultEx :UpdateInfoResult
    {
        public string AppDownloadUrl { get; set; } = "";

        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";
        
        public List<string> UpdateFilePaths { get; set; } = new List<string>();

        public List<string> DeleteFilePaths { get; set; } = new List<string>();
    }
}
