using System;
using System.Collections;
using System.ComponentModel;

namespace SqlBuilder
{
	///<summary>An ArrayList that grids bind to as a list of a given item type.</summary>
	public class BindingArrayList : ArrayList, ITypedList
	{
		private string _listName;
		private Type _itemType;

		public BindingArrayList(string listName, Type itemType)
		{
			_listName = listName;
			_itemType = itemType;
		}

		///<summary>Whether a bound grid lets the user remove items.</summary>
		public bool AllowRemove { get; set; }
		///<summary>Whether a bound grid lets the user sort the items.</summary>
		public bool AllowSort { get; set; }

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return _listName;
		}
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(_itemType);
		}
	}
}
