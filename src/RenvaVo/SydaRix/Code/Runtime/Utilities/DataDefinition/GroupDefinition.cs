/*
 * Generic group definition with a serialized group name and an array of member definitions. Its
 * type parameters tie each group type to its member type and back.
 */
namespace RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition
{
    public class GroupDefinition<T, Member> : RenvaVo.DataDefinition<T> 
        where T : GroupDefinition<T, Member>
        where Member : GroupMemberDefinition<Member, T>
    {
        [UnityEngine.SerializeField] protected string m_GroupName;
        [UnityEngine.SerializeField] protected Member[] m_Members;

        public Member[] Members
        {
            get => m_Members;
            protected set => m_Members = value;
        }

        /// <summary>
        /// False for both a null and an empty member array.
        /// </summary>
        public bool HasMembers => m_Members != null && m_Members.Length > 0;
        public override string Name { get => m_GroupName; protected set => m_GroupName = value; }
    }
}
