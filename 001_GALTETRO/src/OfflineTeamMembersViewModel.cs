/*
 * Holds one team member's ids, names, designation, image path, gender, supervisor and user type.
 */
namespace GALTETRO
{
    public class OfflineTeamMembersViewModel
    {
      public int? UserId { get; set; }

      public string FirstName { get; set; }

      public string LastName { get; set; }

      public string Designation { get; set; }

      public string FilePath { get; set; }

      public string Gender { get; set; }

      public string UserDisplayName { get; set; }

      public int? SupervisorId { get; set; }

      public int? UserTypeId { get; set; }
    }
}
