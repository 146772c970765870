<?xml version="1.0" encoding="utf-8"?>
<!-- The files of an IEDiag log -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/">
    <html>
      <body>
        <h1>Files</h1>
        <table border="1">
          <tr><th>Name</th><th>Version</th><th>Size</th><th>Date</th><th>Path</th></tr>
          <xsl:for-each select="IEDiagLog/Files/File">
            <tr>
              <td><xsl:value-of select="@Name"/></td>
              <td><xsl:value-of select="@Version"/></td>
              <td><xsl:value-of select="@Size"/></td>
              <td><xsl:value-of select="@Date"/></td>
              <td><xsl:value-of select="@Path"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
