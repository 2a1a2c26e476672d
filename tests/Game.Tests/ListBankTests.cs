/*
 * Builds a ListBank on a cleared world and checks it becomes the shared instance, returns "1" at
 * index 0 and "10" at index 9, and throws past index 9.
 */
using System;
using UnityEngine;
using Xunit;

public class ListBankTests
{
    [Fact]
    public void ServesTheIthNumberAsTextAndItsLength()
    {
        Host.Clear();
        var bank = new GameObject("ListBank", typeof(ListBank)).GetComponent<ListBank>();
        Assert.Same(bank, ListBank.Instance);
        Assert.Equal("1", bank.getListContent(0));
        Assert.Equal("10", bank.getListContent(9));
        Assert.Equal(10, bank.getListLength());
        Assert.Throws<IndexOutOfRangeException>(() => bank.getListContent(10));
    }
}
