using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using SydaTia.Models.Response;

namespace SydaTia.Controls
{
    /// <summary>
    /// A list of contacts to choose from; no more than SelectLimit can be chosen.
    /// </summary>
    public class ContactsPicker : ListBox
    {
        public ContactsPicker()
        {
            SelectionMode = SelectionMode.Multiple;
            DisplayMemberPath = "Name";
        }

        public uint SelectLimit { get; set; } = uint.MaxValue;

        /// <summary>
        /// Lists the contacts with the chosen ones selected; null lists are taken as empty.
        /// </summary>
        public void SetContacts(List<ContactsItemModel> contacts, List<ContactsItemModel> chosen)
        {
            ItemsSource = contacts;
            SelectedItems.Clear();
            if (contacts == null || chosen == null)
            {
                return;
            }

            foreach (var contact in contacts.Where(c => chosen.Any(p => p.Id == c.Id)))
            {
                SelectedItems.Add(contact);
            }
        }

        public List<string> GetSelectedContactIds()
        {
            return SelectedItems.Cast<ContactsItemModel>().Select(c => c.Id).ToList();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // A choice past the limit is taken back.
            foreach (var item in e.AddedItems)
            {
                if (SelectedItems.Count > SelectLimit)
                {
                    SelectedItems.Remove(item);
                }
            }

            base.OnSelectionChanged(e);
        }
    }
}
